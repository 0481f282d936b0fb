/*
 * Describes the DOM node tree: a NodeType enum that covers only some node kinds, an indexed
 * attribute map, and the Node interface for navigation and tree editing.
 */
namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// https://dom.spec.whatwg.org/#interface-node
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// Only four node kinds are named, so a comment or fragment node has a nodeType value with
        /// no matching name.
        /// </summary>
        Element = 1,
        Attribute = 2,
        Text = 3,
        Document = 9
    }

    public interface NamedNodeMap : JavaScriptObject
    {
        int length { get; }
        Node item(int index);
    }

    public interface Node : JavaScriptObject
    {
        Array<Node> childNodes { get; }
        Node firstChild { get; }
        Node lastChild { get; }
        Node nextSibling { get; }
        Node previousSibling { get; }
        string innerText { get; set; }
        string nodeName { get; }
        NodeType nodeType { get; }
        string nodeValue { get; }
        Document ownerDocument { get; }
        Element parentElement { get; }
        string textContent { get; set; }

        /// <summary>
        /// The tree-editing methods return a Node, following the DOM convention of returning the
        /// inserted, removed or replaced node.
        /// </summary>
        Node cloneNode(bool deep);
        Node appendChild(Node achild);
        Node insertBefore(Node newnode, Node refnode);
        Node removeChild(Node achild);
        Node replaceChild(Node newchild, Node oldchild);
        bool contains(Node e);
    }
}
