using System;
using System.Collections.Generic;

namespace QUASADEX.UI.IO.Connectors
{
   /// <summary>
   /// A <see cref="DirectConnector"/> uses the ScriptHost communication asset of CS2JS
   /// to directly communicate with a scripting host environment. This environment can be
   /// e.g. a background worker or the native client. The scripting host is able to directly
   /// call other scripts and respond via script host asset.
   /// </summary>
   internal class DirectConnector : Connector
   {
      /// <summary>
      /// Never assigned after the constructor, so Send and Complete use a null script host as
      /// written.
      /// </summary>
      private IScriptHost _scripthost;
      private readonly Dictionary<int, IConnectorCall> _calls;

      public DirectConnector()
      {
         _calls = new Dictionary<int, IConnectorCall>();
         _scripthost = null;
      }

      /// <summary>
      /// Reports initialization straight away, without any round trip.
      /// </summary>
      public override void InitializeBegin()
      {
         TriggerInitialized();
      }

      public override void Send(IConnectorCall call)
      {
         call.Index = _scripthost.PostRequest(call.RequestBody, call.RequestContentType);
         _calls[call.Index] = call;
      }

      public override void Complete(int index)
      {
         // The dictionary indexer throws for an unknown index, so the null check only covers
         // stored null entries.
         var call = _calls[index];
         if (call != null)
         {
            // Removed before pulling the response, so a repeated completion for the same index
            // does not deliver twice.
            _calls.Remove(index);
            call.ResponseBody = _scripthost.PullResponse(index, call.AcceptContentTypes);
            call.TriggerCompleted();
         }
      }
   }
}
