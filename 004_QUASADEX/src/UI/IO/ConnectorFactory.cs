/*
 * Chooses and starts a connector: a DirectConnector when the environment detector reports an
 * external environment, otherwise a WebConnector in a browser or a NodeJSConnector elsewhere. The
 * web endpoint comes from a "quasadex:ConnectorLocation" meta element when present, else from the
 * page's own protocol and host, and is passed through Utility.GetURIRoot. InitializeBegin is
 * called on every connector before it is returned, so its initialization is already running.
 */
using System.Diagnostics;

using RTE = CS2JS.JavaScript.RTE;
using Utility = CS2JS.JavaScript.Utility;
using CS2JS.JavaScript.HTML;

using QUASADEX.UI.IO.Connectors;

namespace QUASADEX.UI.IO
{
   public class ConnectorFactory
   {
      [Conditional("DEBUG")]
      void Trace(string m)
      {
         RTE.console.log($"[{this}] {m}");
      }

      public IConnector CreateConnector()
      {
         IConnector connector;

         if (EnvironmentDetector.IsExternalEnvironment())
         {
            connector = new DirectConnector();
         }
         else // try connector
         {
            Trace("script host is not available, try connector ...");

            string endpoint = RTE.document.getMetaContent("quasadex:ConnectorLocation");
               // connector is instructed with META-element, e.g. for custom ports
            if (endpoint == null) // default is same as current page location
            {
               // location.protocol ends in a colon and location.host includes any port, so this
               // yields "https:" + "//" + host with a custom port kept.
               endpoint = $"{RTE.window.location.protocol}//{RTE.window.location.host}";
            }
            else
            {
               Trace($"using connector location from META: {endpoint}");
            }

            if (EnvironmentDetector.IsBrowserEnvironment())
            {
               var web = new WebConnector { URL = Utility.GetURIRoot(endpoint) };
               Trace($"using [WebConnector] for {web.URL} ...");
               connector = web;
            }
            else
            {
               Trace("using [NodeJSConnector] ...");
               connector = new NodeJSConnector { URL = "http://dontknow.LBJT7TPGF2" };
            }
         }

         connector.InitializeBegin();
         return connector;
      }

   }
}
