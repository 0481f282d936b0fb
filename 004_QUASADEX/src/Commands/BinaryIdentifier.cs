/*
 * Wraps a raw byte array as the session-identifier syntax type, with the bytes under context
 * number 1.
 */
using QUASADEX.Attributes;

namespace QUASADEX.Commands
{
   [SerializationSyntax(SyntaxIdentifier.SessionIdentifier)]
   public class BinaryIdentifier
   {
      [SerializationSyntax(1)]
      public byte[] Data;
   }
}
