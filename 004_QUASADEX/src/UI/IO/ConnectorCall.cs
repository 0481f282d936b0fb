/*
 * Base for one request sent through a connector. Subclasses supply the request content type, body,
 * accepted types and completion hook, and the connectors fill in Index and the response fields
 * before calling TriggerCompleted.
 */
using System;
using System.Diagnostics;

using RTE = CS2JS.JavaScript.RTE;

namespace QUASADEX.UI.IO
{
   public abstract class ConnectorCall : IConnectorCall
   {
      private readonly IConnector _connector;

      public abstract string RequestContentType { get; }
      public abstract string RequestBody { get; }
      public abstract string AcceptContentTypes { get; }
      public abstract void TriggerCompleted();

      protected IConnector Connector => _connector;

      public int Index { get; set; }
      public virtual string RequestSegment => null;
      public string ResponseContentType { get; set; }
      public string ResponseBody { get; set; }
      public string ResponseStatus { get; set; }

      public ConnectorCall(IConnector connector)
      {
         _connector = connector;
      }

      protected bool Verbose { get; set; }

      /// <summary>
      /// Calls vanish from non-DEBUG builds, and in DEBUG builds it logs only when Verbose, which
      /// is false by default, is set.
      /// </summary>
      [Conditional("DEBUG")]
      protected void Trace(string m)
      {
         if (Verbose)
         {
            RTE.console.log($"[{this}] {m}");
         }
      }

      protected void Warning(string m)
      {
         RTE.console.warn(m);
      }
   }
}
