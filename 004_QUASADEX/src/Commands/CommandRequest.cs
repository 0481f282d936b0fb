/*
 * Serializable request message wrapping a command object with its text, an async flag, a callback
 * and capabilities, under numbers 16 to 20.
 */
using System.Collections.Generic;

using QUASADEX.Attributes;

namespace QUASADEX.Commands
{
   [SerializationSyntax(SyntaxIdentifier.CommandRequest)]
   public sealed class CommandRequest : CommandMessage
   {
      [SerializationSyntax(16)]
      public object Command;

      [SerializationSyntax(17)]
      public string OriginalCommandText;

      [SerializationSyntax(18)]
      public bool IsAsync;

      [SerializationSyntax(19)]
      public object NotificationCallback;

      [SerializationSyntax(20)]
      public List<object> Capabilities;

      public CommandRequest()
      {
      }

      public CommandRequest(object command)
      {
         Command = command;
      }

      /// <summary>
      /// Gives for example "CommandRequest(String)" for a string command and "CommandRequest()"
      /// when Command is null.
      /// </summary>
      public override string ToString() => $"{GetType().Name}({Command?.GetType()?.Name})";
   }
}
