/*
 * Finds the first element, in pre-order with the root itself checked first, that carries a given
 * class name; it returns null when the root is null or nothing matches.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
  public static class NodeSelector
  {
    public static Element GetFirstWithClassName(Element root, string classname)
    {
      Element section = null;
      if (root != null)
      {
        var enumerator = new NodeEnumerator();
        enumerator.WithHandler(e =>
        {
          if (e.HasClassName(classname))
          {
            section = e;
            // Stopping here makes the earliest match win; later matches are never visited.
            return NodeEnumerationResult.Stop;
          }
          return NodeEnumerationResult.Continue;
        });
        enumerator.ApplyTo(root);
      }

      return section;
    }
  }
}
