/*
 * Moves keyboard focus to framework controls or plain elements, and reports whether a form field
 * currently has focus. An element with an associated control is handed to that control's own
 * Focus, deferred to a zero-delay timer. Any other element gets the browser's native focus at
 * once.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
  public static class FocusManager
  {
    public static void SetFocus(HTMLElement e)
    {
      if (e != null)
      {
        // A Control found here takes precedence over native focus on the element.
        var c = ControlManager.GetAssociatedControl((Element) e) as Control;
        if (c != null)
          SetFocus(c);
        else
          e.focus();
      }
    }

    public static void SetFocus(Control c)
    {
      var tofocus = c as IControlWithFocus;
      // Deferred so the control can finish its current work before taking focus. Controls without
      // IControlWithFocus are ignored.
      if (tofocus != null)
        RTE.window.setTimeout(() => tofocus.Focus(), 0);
    }

    public static bool IsInputControlFocused()
    {
      var result = false;

      var e = RTE.document.activeElement;
      if (e != null)
        switch (e.tagName)
        {
          case "INPUT":
          case "SELECT":
            result = true;
            break;
        }

      return result;
    }
  }
}
