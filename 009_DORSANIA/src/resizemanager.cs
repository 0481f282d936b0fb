/*
 * Spreads browser resize events to registered callbacks while coalescing bursts of events. The
 * first resize after a round schedules one ProcessResize run 10 ms later, and any further events
 * before it runs are ignored. Each callback's return value decides whether it stays registered.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using System.Collections.Generic;

namespace DORSANIA
{
  public static class ResizeManager
  {
    private static bool _initialized;
    private static bool _reported;
    /// <summary>
    /// Created by InitializeOnce, so it is null until the first AddListener call.
    /// </summary>
    private static List<Func<bool>> _handlers;

    public static void AddListener(Func<bool> handler)
    {
      InitializeOnce();
      _handlers.Add(handler);
      // Runs the new handler once on a zero-delay timer so it can size itself at once. The return
      // value of that first call is ignored.
      RTE.window.setTimeout(() => handler(), 0);
      Trace("listener added.");
    }

    [System.Diagnostics.Conditional("DEBUG")]
    static void Trace(string message)
    {
    }

    private static void InitializeOnce()
    {
      if (!_initialized)
      {
        _handlers = new List<Func<bool>>();
        // Registered only once, however many listeners are added.
        RTE.window.addEventListener("resize", (Action) OnResizeReported);
        _initialized = true;
      }
    }

    private static void OnResizeReported()
    {
      if (!_reported)
      {
        // Ignores more resize events until the pending ProcessResize runs and clears the flag.
        _reported = true;
        RTE.window.setTimeout(ProcessResize, 10);
      }
    }

    private static void ProcessResize()
    {
      var drop = new List<Func<bool>>();
      // Cleared before the handlers run, so a resize fired during them schedules a new round.
      _reported = false;

      bool keep;
      foreach (var h in _handlers)
      {
        try
        {
          // A handler returning false, or throwing, is queued for removal; returning true keeps it
          // registered.
          keep = !h();
        }
        catch (Exception x)
        {
          RTE.console.warn("W2766-13: resize handler error: " + x);
          keep = true;
        }

        if (keep)
          drop.Add(h);
      }

      // Removal waits until the loop ends, because the list cannot change while it is being
      // enumerated.
      foreach (var h in drop)
        _handlers.Remove(h);
    }
  }
}
