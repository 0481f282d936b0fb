/*
 * InitializeBegin raises Initialized synchronously by default, so an override that needs setup
 * raises it later through TriggerInitialized; Send by default warns, sets the call's status to
 * ConnectorError and completes it, so callers waiting on completion still finish.
 */
using System;
using System.Diagnostics;

using RTE = CS2JS.JavaScript.RTE;

namespace QUASADEX.UI.IO
{
   /// <summary>
   /// Base of the connectors; a connector that overrides nothing is never connected and sends nothing.
   /// </summary>
   public abstract class Connector : IConnector
   {
      public bool IsConnected { get; protected set; }

      public event EventHandler Initialized;

      public virtual void InitializeBegin()
      {
         TriggerInitialized();
      }

      public virtual void Send(IConnectorCall call)
      {
         Warning($"[{this}] cannot send {call}");
         // The status is set before TriggerCompleted so completion handlers already see the error.
         call.ResponseStatus = "ConnectorError";
         call.TriggerCompleted();
      }

      public virtual void Complete(int index)
      {
      }

      protected void TriggerInitialized()
      {
         Initialized?.Invoke(this, EventArgs.Empty);
      }

      [Conditional("DEBUG")]
      protected void Trace(string m)
      {
         RTE.console.log($"[{this}] {m}");
      }

      protected void Warning(string m)
      {
         RTE.console.warn(m);
      }
   }
}
