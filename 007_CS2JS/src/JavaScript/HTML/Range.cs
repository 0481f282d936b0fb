/*
 * Text range used with Selection: it selects a node's contents, collapses to one end, or inserts a
 * node.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface Range : JavaScriptObject
    {
        void selectNodeContents(Node node);
        void collapse(bool tostart = false);
        void insertNode(Node node);
    }
}
