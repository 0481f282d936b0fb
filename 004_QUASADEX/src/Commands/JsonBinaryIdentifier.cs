/*
 * Plain holder of three string values, with no serialization attributes or logic.
 */
namespace QUASADEX.Commands
{
   public class JsonBinaryIdentifier
   {
      public string B64Value;
      public string P20Value;
      public string P7Value;
   }
}
