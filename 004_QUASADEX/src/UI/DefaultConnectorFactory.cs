using QUASADEX.UI.IO;

namespace QUASADEX.UI
{
   public static class DefaultConnectorFactory
   {
      private static IConnector _connector;

      /// <summary>
      /// Created lazily on first use and then shared; later calls return the same instance,
      /// including its initialization state.
      /// </summary>
      public static IConnector GetConnector()
      {
         // guarantees, that there is always a connector available,
         // both, standalone or integrated.
         return _connector ??
            (_connector = new ConnectorFactory().CreateConnector());
      }
   }
}
