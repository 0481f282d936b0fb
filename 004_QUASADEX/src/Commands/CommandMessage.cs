/*
 * Holds the sender, recipient and identifier fields shared by command requests and results,
 * numbered 1 to 7 for serialization. The subclasses shown number their own fields from 16, and RCO
 * is excluded from serialization.
 */
using QUASADEX.Attributes;

namespace QUASADEX.Commands
{
   public abstract class CommandMessage
   {
      [SerializationSyntax(1)]
      public BinaryIdentifier[] Senders;

      [SerializationSyntax(2)]
      public BinaryIdentifier[] Recipients;

      [SerializationSyntax(3)]
      public BinaryIdentifier CallIdentifier;

      [SerializationSyntax(4)]
      public BinaryIdentifier MessageIdentifier;

      [SerializationSyntax(5)]
      public string InterfaceTypeSetIdentifier;

      [SerializationSyntax(6)]
      public string ServiceIdentifier;

      [SerializationSyntax(7)]
      public string ResponseContext;

      [SerializationExclude]
      public object RCO;
   }
}
