/*
 * Base for record sources: subclasses supply the records, and the record type reported is always
 * T.
 */
using System;
using System.Collections.Generic;

namespace QUASADEX.Commands
{
   public abstract class RecordSource<T> : QUASADEX.Interfaces.IRecordSource
   {
      public abstract IEnumerable<object> GetRecords();

      public Type GetRecordType() => typeof(T);
   }
}
