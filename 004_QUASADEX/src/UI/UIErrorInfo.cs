/*
 * Concrete ErrorInfo holding only a message, which JsonCall uses for call and parse errors.
 */
using QUASADEX.Commands.Errors;

namespace QUASADEX.UI
{
   public class UIErrorInfo : ErrorInfo
   {
      public UIErrorInfo(string m)
      {
         Message = m;
      }
   }
}
