/*
 * Serializable result message with a status code, outcome flags, a log, an identifier and an item
 * list that each instance creates empty, so items can be added at once. Both exception
 * constructors mark the result as failed and put the exception in as its only item.
 */
using System;
using System.Collections.Generic;

using QUASADEX.Attributes;

namespace QUASADEX.Commands
{
   [SerializationSyntax(SyntaxIdentifier.CommandResult)]
   [HtmlConverter]
   public class CommandResult : CommandMessage
   {
      [SerializationSyntax(16)]
      public CommandStatusCode Status;

      [SerializationSyntax(17)]
      public bool HasErrors;

      [SerializationSyntax(18)]
      public bool IsTerminated;

      [SerializationSyntax(19)]
      public bool HaveCommandsChanged;

      [SerializationSyntax(20)]
      public bool HasSecurityChanged;

      [SerializationSyntax(23)]
      public object Log;

      [SerializationSyntax(24)]
      public BinaryIdentifier OPID;

      [SerializationSyntax(22)]
      public List<object> Items = new List<object>();

      public CommandResult()
      {
      }

      public CommandResult(Exception ex)
      {
         HasErrors = true;
         Items.Add(ex);
      }

      /// <summary>
      /// Also sets Status to result and copies the request's CallIdentifier; a null request throws.
      /// </summary>
      public CommandResult(Exception ex, CommandRequest request)
      {
         Status = CommandStatusCode.result;
         HasErrors = true;
         Items.Add(ex);
         CallIdentifier = request.CallIdentifier;
      }

      public override string ToString() => $"{GetType().Name}({Status}, {(HasErrors ? "Failed" : "OK")})";
   }
}
