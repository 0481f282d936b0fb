/*
 * Sends a command serialized to JSON, or ready-made JSON text, and turns the reply into Result. On
 * completion a "200" status deserializes the body. Any other status, or a parse failure, makes
 * Result a failed CommandResult holding a UIErrorInfo and sets IsFailed. The handler then receives
 * the call itself, and ValidateResult gives it a CommandResult in every case.
 */
using System;
using System.Diagnostics;

using JsonCommandSerializer = CS2JS.DotNet.JsonCommandSerializer;

using CommandResult = QUASADEX.Commands.CommandResult;
using UIErrorInfo = QUASADEX.UI.UIErrorInfo;

namespace QUASADEX.UI.IO
{
   /// <summary>
   /// A <see cref="JsonCall"/> represents a UI service invocation by sending
   /// a JSON-command to the server and expecting a JSON-response.
   /// </summary>
   public class JsonCall : ConnectorCall
   {
      private Action<JsonCall> _resulthandler;
      private string _requestbody;

      public object Result { get; private set; }

      public override string RequestContentType => "application/json";
      public override string RequestBody => _requestbody;
      public override string AcceptContentTypes => "application/json";

      public bool IsFailed { get; private set; }

      public JsonCall(IConnector connector) : base(connector)
      {

      }

      public void Invoke(object command, Action<JsonCall> resulthandler)
      {
         _requestbody = JsonCommandSerializer.Serialize(command);
         _resulthandler = resulthandler;

         Trace($"send [{command}] ...");

         Connector.Send(this);
      }

      public void InvokeJson(string json, Action<JsonCall> resulthandler)
      {
         _requestbody = json;
         _resulthandler = resulthandler;

         Trace($"send json:\n{_requestbody}");

         Connector.Send(this);
      }

      public override void TriggerCompleted()
      {
         // The check is a string match on "200", so other 2xx codes and a send failure's
         // "WebConnectorError" both go to SetError.
         if (ResponseStatus == "200") // ok
            ParseResponse(ResponseBody);
         else
            SetError($"M3339-09: JSON response status {ResponseStatus}.");
         _resulthandler(this);
      }

      /// <summary>
      /// A Result that is null or not a CommandResult yields a new failed result with an E2105-08
      /// item, and Result itself is left as it was.
      /// </summary>
      public CommandResult ValidateResult()
      {
         // convert rsult to command-result with error if failed or unexpected.
         return Result as CommandResult ??
            new CommandResult
            {
               HasErrors = true,
               Items = { new UIErrorInfo("E2105-08: expected [CommandResult].")}
            };
      }

      void ParseResponse(string value)
      {
         // A parse failure is caught here, so the handler still runs afterwards with an error
         // result.
         try
         {
            this.Result = JsonCommandSerializer.Deserialize(value);
         }
         catch (Exception ex)
         {
            Trace($"W2095-18: response parsing error: {ex}\n{value}");
            SetError($"E2105-07: failed to parse JSON response:\n{ex}");
         }
      }

      void SetError(string message)
      {
         var result = new CommandResult();
         Warning($"W3813-01: JSON call error: {message}");
         result.Items.Add(new UIErrorInfo(message));
         result.HasErrors = true;
         IsFailed = true;
         Result = result;
      }
   }
}
