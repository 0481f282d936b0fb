using System.Diagnostics;

using RTE = CS2JS.JavaScript.RTE;

namespace QUASADEX.UI.IO
{
   /// <summary>
   /// There are two scenarios in which this software can run; the first is standalone within
   /// an iframe, in which case no javascript-host is present. The second scenario is within
   /// a CS2JS host using the ScriptHost proxy.
   ///
   /// This class is used to decide whether to use the Host application or use a web API call.
   /// </summary>
   internal class EnvironmentDetector
   {
      [Conditional("DEBUG")]
      static void Trace(string m) => RTE.console.log("[EnvironmentDetector] " + m);

      /// <summary>
      /// Always false, so ConnectorFactory never chooses DirectConnector.
      /// </summary>
      public static bool IsExternalEnvironment()
      {
         return false;
      }

      /// <summary>
      /// Always true, so ConnectorFactory always chooses WebConnector.
      /// </summary>
      public static bool IsBrowserEnvironment()
      {
         return true;
      }
   }
}
