/*
 * Shows a list of menu items at a page position and forwards commands chosen from it to the
 * element that opened it. A top-level menu is placed at PageX/PageY after rendering, shifted left
 * to fit within the body width. Nested menus are not positioned here. Commands reaching the menu
 * are re-sent as routed commands from Owner, after a notification that a menu command was
 * executed.
 */
using System.Collections.Generic;

using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;


namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <div name='container' class='.'>
            <ItemsControl ElementClass='MenuItemContainer' ItemsSource='{binding path=Items,element=this}' />
        </div>
    ")]

    public partial class ContextMenu : LayoutControl
    {
        public Element Owner { get; set; }
        /// <summary>
        /// The property has no setter, so callers fill the existing collection instead of replacing
        /// it.
        /// </summary>
        [NotifyProperty]
        public IList<object> Items { get { return _items; } }
        public bool IsNested { get; set; }

        /// <summary>
        /// No scaling.
        /// </summary>
        public double PageX { get; set; }
        /// <summary>
        /// PageX and PageY become the parent element's left and top, in pixels.
        /// </summary>
        public double PageY { get; set; }

        public ContextMenu()
        {
        }
        protected override void RenderComplete()
        {
            base.RenderComplete();

            if (IsNested == false)
            {
                HTMLElement container = (HTMLElement)TryGetElement("container");
                if (container != null)
                {
                    UpdatePlacement(container);
                }
            }
            // Raises an Items notification after rendering so the bound items control sees items
            // added earlier.
            OnPropertyChanged("Items");
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            // Owner must be set. When it is no longer in the visual tree, the command falls back
            // to base handling.
            if (Owner.IsInVisualTree())
            {
                // The executed notification is sent before the command itself.
                CommandManager.SendRoutedCommand(Owner, new ContextMenuExecutedNotification(), this);
                Trace("U3896-15: command [" + command + "] dispatch to " + Utility.GetDOMPath(Owner) + " ...");
                if (!CommandManager.SendRoutedCommand(Owner, command, parameter))
                {
                    Warning("W2725-11: [ContextMenu] command [" + command + "] was not processed by [" + Owner + "].");
                }
                // Returns true even when no handler processed the command, since the menu has
                // already passed it on.
                return true;
            }
            Warning("W2104-08: context-menu [" + this + "] no owner associated.");
            return base.ExecuteCommand(command, parameter);
        }
        public void OnKeyUp(KeyboardEvent ev)
        {
            Trace("TODO: keyup " + ev.code);
        }
        /// <summary>
        /// Width comes from the container's computed min-width, or 100 when that parses to 0. max
        /// keeps a 10 px margin from the body's right edge. Example: with body width 800, max is
        /// 790, so x 750 plus width 100 overflows and x becomes 690. With width 900, x would be
        /// -110, so it is reset to 790.
        /// </summary>
        private void UpdatePlacement(HTMLElement container)
        {
            HTMLElement element = (HTMLElement) Parent;
            double width = Utility.ParseInt(RTE.window.getComputedStyle(container, null).minWidth);
            if( 0 == width)
            {
                width = 100;
            }
            double x = PageX;
            double y = PageY;
            double max = RTE.document.body.clientWidth - 10;

            if ( max < (x + width))
            {
                x = max - width;
                if( x < 0)
                {
                    x = max;
                }
            }
            element.style.setProperty("left", x.ToString() + "px");
            element.style.setProperty("top", y.ToString() + "px");
        }


        public ObservableCollection<object> _items = new ObservableCollection<object>();
    }
}
