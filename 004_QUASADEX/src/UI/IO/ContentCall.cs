/*
 * Fetches raw content with a body-less call that names only a URL segment and accepts any type. On
 * completion the handler receives the response body and content type, whatever the status.
 */
using System;

using JsonCommandSerializer = CS2JS.DotNet.JsonCommandSerializer;

using CommandRequest = QUASADEX.Commands.CommandRequest;
using CommandResult = QUASADEX.Commands.CommandResult;
using UIErrorInfo = QUASADEX.UI.UIErrorInfo;

namespace QUASADEX.UI.IO
{
   /// <summary>
   /// A <see cref="ContentCall"/> retrieves external content, e.g. an image or style-sheet.
   /// </summary>
   public class ContentCall : ConnectorCall
   {
      string _segment;
      Action<string, string> _handler;

      public override string RequestSegment => _segment;
      public override string RequestContentType => null;
      public override string RequestBody => null;
      public override string AcceptContentTypes => "*/*";

      public ContentCall(IConnector connector) : base(connector)
      {
      }

      /// <summary>
      /// Segment and handler are stored before sending because the connector reads the segment
      /// during Send and may complete at once; reusing one instance replaces both.
      /// </summary>
      public void Invoke(string segment, Action<string, string> handler)
      {
         _segment = segment;
         _handler = handler;

         Connector.Send(this);
      }

      public override void TriggerCompleted()
      {
         _handler(ResponseBody, ResponseContentType);
      }
   }
}
