/*
 * Talks to a server through XMLHttpRequest. InitializeBegin sends a credentialed GET to URL asking
 * for JSON; once it is done, it sets IsConnected only for status 200 but signals initialization
 * either way. Send issues one request per call and appends the call's segment to URL. When the
 * request finishes, it copies the status, content type and text into the call before completing
 * it.
 */
using System;
using System.Diagnostics;

using RTE = CS2JS.JavaScript.RTE;
using Utility = CS2JS.JavaScript.Utility;

using XMLHttpReadyState = CS2JS.JavaScript.Browser.XMLHttpReadyState;
using XMLHttpRequest = CS2JS.JavaScript.Browser.XMLHttpRequest;

namespace QUASADEX.UI.IO.Connectors
{
   /// <summary>
   /// A <see cref="WebConnector"/> uses a XMLHttp request to invoke a web-API and obtain the response from a
   /// suitabe server-side script. The script then processes the final response and sends the data back.
   /// Thus, using this connector requires the presence of this script.
   /// </summary>
   internal class WebConnector : Connector
   {
      public string URL { get; set; }

      public WebConnector()
      {
      }

      public override void InitializeBegin()
      {
         var xhr = Utility.CreateXMLHttpRequest();

         xhr.addEventListener("readystatechange", () => OnInitializeReadyStateChanged(xhr));

         xhr.open("GET", URL, async: true);
         // Sends cookies and similar credentials even when URL is on another origin.
         xhr.withCredentials = true;
         xhr.setRequestHeader("Accept", "application/json");
         Trace($"connecting {URL} ...");
         xhr.send(null);
      }

      public override void Send(IConnectorCall call)
      {
         // No separator is inserted: a segment of "img/a.png" is appended to URL as is, and a null
         // segment leaves URL unchanged.
         var url = this.URL + (call.RequestSegment ?? "");
         var request = call.RequestBody;
         // A null body selects GET, which every ContentCall gets; a body selects POST.
         var method = request == null ? "GET" : "POST";
         var xhr = Utility.CreateXMLHttpRequest();

         xhr.addEventListener("readystatechange", () => OnCallStateChanged(xhr, call));
         xhr.withCredentials = true;
         xhr.open(method, url, async: true);

         Trace($"connecting {url} method {method} {call.RequestContentType} ...");

         if (request != null && call.RequestContentType != null)
            xhr.setRequestHeader("Content-Type", call.RequestContentType);

         if (call.AcceptContentTypes != null)
            xhr.setRequestHeader("Accept", call.AcceptContentTypes);

         Trace($"at [Send] {method} [{call}] to {url}:\n{request}");

         // If send throws, the call gets status "WebConnectorError" and completes at once, so its
         // handler still runs; a JsonCall turns that status into an error result.
         try
         {
            xhr.send(request);
         }
         catch (Exception ex)
         {
            Warning($"[WebConnector.Send] error: {ex}");
            call.ResponseStatus = "WebConnectorError";
            call.TriggerCompleted();
         }
      }

      void OnInitializeReadyStateChanged(XMLHttpRequest xhr)
      {
         switch(xhr.readyState)
         {
            // Earlier ready states are ignored; any non-200 status at DONE, including 0 from a
            // network failure, counts as failed.
            case XMLHttpReadyState.DONE:
            {
               switch (xhr.status)
               {
                  case 200:
                     InitializeCompleted();
                     break;

                  default:
                     InitializeFailed();
                     break;
               }
               break;
            }
         }


      }

      void InitializeCompleted()
      {
         IsConnected = true;
         TriggerInitialized();
      }

      /// <summary>
      /// IsConnected stays unchanged, so the one TriggerInitialized signal covers both outcomes and
      /// only that flag tells them apart.
      /// </summary>
      void InitializeFailed()
      {
         TriggerInitialized();
      }

      /// <summary>
      /// receives the ready-state change for ongoing web-request.
      /// </summary>
      void OnCallStateChanged(XMLHttpRequest xhr, IConnectorCall call)
      {
         Trace($"at [OnCallStateChanged] {xhr.readyState.ToString()}");

         switch (xhr.readyState)
         {
            case XMLHttpReadyState.DONE:
               // Stored as text such as "200", which JsonCall compares as a string.
               call.ResponseStatus = xhr.status.ToString();
               call.ResponseContentType = xhr.getResponseHeader("content-type");
               call.ResponseBody = xhr.responseText;

               Trace("completing call ...");
               call.TriggerCompleted();
               break;
         }
      }
   }
}
