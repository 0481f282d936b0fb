/*
 * Connector variant that adds only a settable URL to its base.
 */
namespace QUASADEX.UI.IO.Connectors
{
   internal class NodeJSConnector : Connector
   {
      public string URL { get; set; }

      public NodeJSConnector()
      {
      }

   }
}
