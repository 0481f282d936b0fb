/*
 * Removes every child of a node by detaching its first child until none is left; a null node is
 * ignored.
 */
namespace CS2JS.JavaScript.HTML
{
    public static class NodeExtensions
    {
        public static void clearNode(this Node node)
        {
            if (node != null)
            {
                Node current;
                while ((current = node.firstChild) != null)
                {
                    node.removeChild(current);
                }
            }
        }
    }
}
