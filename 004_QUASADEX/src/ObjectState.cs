/*
 * Lists object states with explicit values banded by thousands: 0 for unspecified, a 1000 band
 * (such as initial and shutdown), a 2000 band (such as ready, running and completed), a 3000 band
 * (such as pending, loading and working), invalid alone at 4000, a 5000 band (such as failed,
 * cancelled and rejected) and final at 9999. Values within a band have gaps, such as 2010 and 3005
 * to 3008, so the numbering can't be assumed consecutive.
 */
using Common;
using QUASADEX.Attributes;

namespace QUASADEX
{
   [HtmlConverter("ObjectStateToHtmlConverter")]
   [PersistedEnumValues]
   public enum ObjectState
   {
      /// <summary>
      /// Zero is what an unset ObjectState field holds, such as State on a new session status.
      /// </summary>
      unspecified = 0,
      initial = 1000,
      notrunning = 1001,
      shutdown = 1002,
      absent = 1003,
      tolerated = 1004,
      ignored = 1005,
      unavailable = 1006,
      unmodified = 1007,
      closed = 1008,
      notinstalled = 1009,
      starting = 1010,
      ready = 2000,
      present = 2001,
      completed = 2002,
      already = 2003,
      accepted = 2004,
      dispatch = 2005,
      hosting = 2006,
      running = 2007,
      available = 2008,
      connected = 2009,
      inserted = 2011,
      updated = 2012,
      fulfilled = 2013,
      removed = 2014,
      granted = 2015,
      revoked = 2016,
      installed = 2017,
      uninstalled = 2018,
      submitted = 2019,
      mounted = 2020,
      bare = 2021,
      applied = 2022,
      registered = 2023,
      enabled = 2024,
      imported = 2025,
      loaded = 2026,
      created = 2027,
      modified = 2028,
      pending = 3000,
      activation = 3001,
      loading = 3002,
      validating = 3003,
      working = 3004,
      connecting = 3009,
      drafted = 3017,
      received = 3019,
      cancelling = 3020,
      failover = 3021,
      scheduled = 3022,
      notloaded = 3023,
      revision = 3025,
      incomplete = 3026,
      invalid = 4000,
      failed = 5000,
      cancelled = 5001,
      rejected = 5005,
      deleted = 5006,
      notfound = 5007,
      nomember = 5008,
      disconnected = 5009,
      disabled = 5010,
      terminated = 5011,
      stopped = 5012,
      discarded = 5019,
      expired = 5023,
      unsupported = 5024,
      final = 9999,
   }
}
