/*
 * Abstract error description with a message, type name, stack trace, nested errors and a reason,
 * bound to HTML conversion and a named decorator; ExceptionErrorInfo is its serializable concrete
 * form and adds no fields.
 */
using QUASADEX.Attributes;

namespace QUASADEX.Commands.Errors
{
   [HtmlConverter]
   [HtmlDecorator("ErrorInfoDecorationManager")]
   public abstract class ErrorInfo
   {
      [SerializationSyntax(1)]
      public string Message;

      [SerializationSyntax(2)]
      public string TypeName;

      [SerializationSyntax(3)]
      public string StackTrace;

      [SerializationSyntax(4)]
      public ErrorInfo[] Errors;

      [SerializationSyntax(5)]
      public object Reason;
   }

   [SerializationSyntax(SyntaxIdentifier.ExceptionErrorInfo)]
   public class ExceptionErrorInfo : ErrorInfo
   {
   }
}
