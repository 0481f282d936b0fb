/*
 * Parses an HTML string into a detached container element named root and returns that container,
 * not its first child.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
  public static class HtmlParser
  {
    public static Element Parse(string html)
    {
      var root = RTE.document.createElement("root");
      root.innerHTML = html;
      return root;
    }
  }
}
