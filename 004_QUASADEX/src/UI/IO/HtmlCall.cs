/*
 * Sends a command as JSON and passes the HTML response body to a handler. Invoke wraps a command
 * in a CommandRequest unless it already is one, and adds a "table-view" capability when table view
 * is on; InvokeBare serializes the object unchanged.
 */
using System;
using System.Collections.Generic;

using JsonCommandSerializer = CS2JS.DotNet.JsonCommandSerializer;

using CommandRequest = QUASADEX.Commands.CommandRequest;
using CommandResult = QUASADEX.Commands.CommandResult;
using UIErrorInfo = QUASADEX.UI.UIErrorInfo;

namespace QUASADEX.UI.IO
{
   public class HtmlCall : ConnectorCall
   {
      private string _request;
      private Action<string> _handler;

      public override string RequestBody => _request;
      public override string AcceptContentTypes => "text/html";

      public override string RequestContentType => "application/json";

      public bool EnableTableView { get; set; }

      public HtmlCall(IConnector connector) : base(connector)
      {
      }

      public void Invoke(object command, Action<string> handler)
      {
         // command is always wrapped with command-request
         var request = command as CommandRequest ?? new CommandRequest { Command = command };
         if (EnableTableView)
         {
            if (request.Capabilities == null) request.Capabilities = new List<object>();
            request.Capabilities.Add("table-view");
         }

         _request = JsonCommandSerializer.Serialize(request);

         _handler = handler;

         Connector.Send(this);
      }

      /// <summary>
      /// invokes a command bare (without a command-request wrapper),
      /// used to invoke native use-cases directly.
      /// </summary>
      public void InvokeBare(object request, Action<string> handler)
      {
         _request = JsonCommandSerializer.Serialize(request);
         _handler = handler;

         Connector.Send(this);
      }


      public override void TriggerCompleted()
      {
         // Status is not checked, so the handler receives whatever body is present, which is null
         // after a failed send.
         _handler(ResponseBody);
      }
   }
}
