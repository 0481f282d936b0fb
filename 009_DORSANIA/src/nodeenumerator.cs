/*
 * Walks an element subtree depth-first in pre-order, running registered handlers on each element.
 * On every element the handlers run in order until one returns Stop, which ends the entire walk.
 * Children are visited only when the last handler result is Continue, and text and other
 * non-element nodes are skipped.
 */
using System;
using System.Collections.Generic;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
  public class NodeEnumerator
  {
    private readonly List<Func<Element, NodeEnumerationResult>> _handlers;

    public NodeEnumerator()
    {
      _handlers = new List<Func<Element, NodeEnumerationResult>>();
    }

    public void AddHandler(Func<Element, NodeEnumerationResult> handler)
    {
      _handlers.Add(handler);
    }

    /// <summary>
    /// Fluent form of AddHandler, for chaining straight off the constructor.
    /// </summary>
    public NodeEnumerator WithHandler(Func<Element, NodeEnumerationResult> handler)
    {
      AddHandler(handler);
      return this;
    }

    public NodeEnumerationResult ApplyTo(Element e)
    {
      // The stack holds the path from the start element to the current one. The recursion does the
      // traversal, and handlers see only the element on top.
      var stack = new Stack<Element>();
      stack.Push(e);
      // Returns Stop when some handler stopped the walk; with no handlers every element is visited
      // and Continue is returned.
      return ApplyToStack(stack);
    }

    private NodeEnumerationResult ApplyToStack(Stack<Element> stack)
    {
      var result = NodeEnumerationResult.Continue;
      var current = stack.Peek();

      foreach (var h in _handlers)
      {
        result = h(current);
        if (result == NodeEnumerationResult.Stop)
          break;
      }
      if (result == NodeEnumerationResult.Continue)
      {
        var child = current.firstChild;
        Node node;
        while ((node = child) != null)
        {
          // The next sibling is read before the current node is visited, so a handler that removes
          // that node does not end the sibling loop early.
          child = child.nextSibling;
          if (node.nodeType == NodeType.Element)
          {
            stack.Push((Element) node);
            result = ApplyToStack(stack);
            stack.Pop();
          }

          // A Stop from any descendant ends this level too, and the Stop passes up to ApplyTo.
          if (result == NodeEnumerationResult.Stop)
            break;
        }
      }
      return result;
    }
  }
}
