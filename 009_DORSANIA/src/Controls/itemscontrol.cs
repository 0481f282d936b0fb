/*
 * Renders one wrapper element per item of ItemsSource directly inside Parent, each holding a
 * ContentPresenter for its item. Assigning ItemsSource resubscribes to CollectionChanged and
 * invalidates the control. Add and Remove notifications then patch the DOM in place by treating
 * Parent's element children as item positions, Reset invalidates, and other actions are only
 * traced. _wasrendered records whether items were rendered into the visual tree and gates these
 * incremental updates, which assume Parent's element children match the items one to one.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Controls
{
    public partial class ItemsControl : Control
    {
        //
        // Public properties ...
        //

        [NotifyProperty] public partial object ItemsSource { get; set; }
        [NotifyProperty] public partial string ElementTag { get; set; }
        [NotifyProperty] public partial string ElementClass { get; set; }

        //
        // Construction ...
        //

        public ItemsControl()
        {
            // Each item's wrapper is a div unless ElementTag is changed.
            ElementTag = "div";
        }

        //
        // Control implementation ...
        //

        protected override void Render()
        {
            // Rendering outside the visual tree logs Parent's DOM path and then throws.
            if (!Parent.IsInVisualTree())
            {
                Warning("W2688-02: not in VT:\n" + Utility.GetDOMPath(Parent));
                throw new Exception("W2688-02: not in VT");
            }

            IEnumerable items;
            Document document = Parent.ownerDocument;

            // Set before any item is rendered; RenderItem clears it if Parent has left the visual
            // tree.
            _wasrendered = true;

            // A null or non-enumerable source renders nothing but still counts as rendered.
            if ((items = ItemsSource as IEnumerable) != null)
            {
                IEnumerator enumerator = items.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    object item = enumerator.Current;

                    RenderItem(item);
                }
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
            case "ItemsSource":
                // Resubscribing before Invalidate keeps the notifications and the re-rendered
                // items tied to the same collection.
                BindToSource();

                Invalidate();
                break;
            }
        }

        //
        // Helpers ...
        //

        private INotifyCollectionChanged _boundsource;

        /// <summary>
        /// Detaches from the previous source, then subscribes to the new one if it implements
        /// INotifyCollectionChanged. Reassigning the same source removes and re-adds the handler,
        /// so it stays subscribed once. A source without notifications leaves _boundsource null.
        /// </summary>
        private void BindToSource()
        {
            var accessor = ItemsSource as INotifyCollectionChanged;

            if (_boundsource != null)
            {
                _boundsource.CollectionChanged -= new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            }

            _boundsource = accessor;

            if (accessor != null)
            {
                accessor.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            }

            Trace("bound to [" + ItemsSource + "].");
        }

        /// <summary>
        /// With refnode null, insertBefore appends the wrapper at the end. Otherwise the wrapper
        /// goes before refnode, which gives it the item's position.
        /// </summary>
        private void RenderItem(object item, Node refnode = null)
        {
            Trace("render [" + item + "] ...");

            //
            // Register new item on assigned parent (if rendered) ...
            //

            if (!_wasrendered)
            {
                Warning("W2688-03: not rendered.");
            }

            if (!Parent.IsInVisualTree())
            {
                // Nothing is created and _wasrendered is cleared, so Add and Remove notifications
                // are ignored until the next full render.
                _wasrendered = false;
            }
            else
            {
                Element element = Parent.ownerDocument.createElement(ElementTag);

                if (!Utility.IsEmptyString(ElementClass))
                {
                    element.setAttribute("class", ElementClass);
                }

                Parent.insertBefore(element, refnode);

                //
                // Bind content ...
                //

                ContentPresenter content = new ContentPresenter();

                content.Content = item;
                // Content is assigned before Parent, so the presenter has its item when it is
                // attached to the wrapper.
                content.Parent = element;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
            case NotifyCollectionChangedAction.Add:
                OnInsertItems(e);
                break;

            case NotifyCollectionChangedAction.Remove:
                // Removes OldItems.Count wrappers starting at OldStartingIndex.
                OnRemoveItems(e.OldStartingIndex, e.OldItems.Count);
                break;

            case NotifyCollectionChangedAction.Reset:
                Invalidate();
                break;

            default:
                // Move and Replace end up here and leave the DOM unchanged.
                Trace("W2194-01: [" + this + "] did not support notify action " + e.Action + ".");
                break;
            }
        }

        /// <summary>
        /// True after Render, false when an item could not be placed because Parent left the visual
        /// tree.
        /// </summary>
        private bool _wasrendered;

        private void OnInsertItems(NotifyCollectionChangedEventArgs e)
        {
            var children = Parent.childNodes;

            if (_wasrendered)
            {
                int index = 0;
                int newindex = e.NewStartingIndex;

                Node node = Parent.firstChild;

                // Counts element children only, skipping text and comment nodes, until newindex is
                // reached. For example, with [text, div0, div1] and index 1, the walk skips the
                // text node, counts div0 and stops on div1, so new items go before div1; running
                // out of nodes leaves null, which appends.
                while ((node != null) && (index < newindex))
                {
                    if (node.nodeType == NodeType.Element)
                        index++;

                    node = node.nextSibling;
                }

                //
                // Up to now node specifies the reference node ...
                //

                IEnumerator items = e.NewItems.GetEnumerator();

                // Every new item is inserted before the same reference node, so the items keep
                // their order.
                while (items.MoveNext())
                {
                    object item = items.Current;

                    RenderItem(item, node);
                }
            }
        }

        /// <summary>
        /// Walks the element children and removes count consecutive elements starting at position
        /// index. A removal does not advance i, so the next element takes that position and is
        /// removed next. For example, [d0,d1,d2,d3] with index 1 and count 2 removes d1 and d2 and
        /// leaves [d0,d3].
        /// </summary>
        private void OnRemoveItems(int index, int count)
        {
            if (_wasrendered)
            {
                int i;
                Node node = Parent.firstChild;

                i = 0;

                while ((node != null) && (0 < count))
                {
                    if (node.nodeType == NodeType.Element)
                    {
                        Node dead = node;

                        // The next sibling is read before removeChild, because a detached node no
                        // longer has a sibling to continue from.
                        node = node.nextSibling;

                        if ((i == index) && (0 < count))
                        {
                            Parent.removeChild(dead);

                            count--;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    else
                    {
                        node = node.nextSibling;
                    }
                }
            }
        }
    }
}
