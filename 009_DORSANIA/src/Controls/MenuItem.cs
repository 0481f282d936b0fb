/*
 * Renders a menu entry as a header with an expander glyph, plus an empty slot where a nested menu
 * can be attached. A click either sends the item's Command as a routed command or, for an item
 * with a submenu, toggles IsExpanded. If neither path handles the click, the item sends a
 * ContextMenuCloseCommand up from its parent. Property changes drive the visuals: Menu and
 * IsExpanded recompute the glyph, IsExpanded also attaches or detaches the submenu, and IsSelected
 * toggles a CSS class on the container.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <div>
            <div name='container' class='MenuItem' onclick='OnClick' onmouseover='OnMouseOver' >
                <span name='content'>
                    <HtmlContentControl Content='{binding path=Header,element=this}' />
                </span>
                <span class='MenuItemExpander'>
                    <ContentPresenter Content='{binding path=Expander,element=this}' />
                </span>
            </div>
            <div class='MenuItemMenuContainer' name='nested' />
        </div>
    ")]
    [CssStyle(CssStyleScope.Global, @"
        padding: @MenuItemPadding;
        margin: 1px;
        cursor: pointer;
        display: flex;
        flex-direction: row;
        justify-content: space-between /* XXX */ ;
        user-select: none;
        font-size: smaller;
    ")]
    [CssStyle(CssStyleScope.Global, @"MenuItemMenuContainer", @"
        margin-left: 1em;
    ")]
    [CssStyle(CssStyleScope.Global, @"MenuItem", @"
        padding: 0.3em;
        margin: 1px;
        cursor: pointer;
        display: flex;
        flex-direction: row;
        justify-content: space-between;
        user-select: none;
        font-size: smaller;
    ")]
    [CssStyle(CssStyleScope.Global, @"MenuItemExpander", @"
        color: gray;
    ")]
    public partial class MenuItem 
        : LayoutControl 
    {
        /// <summary>
        /// When not null, written after rendering as the data-identifier attribute of the content
        /// span.
        /// </summary>
        public string Identifier
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial object Header
        {
            get;
            set;
        }

        public object Description
        {
            get;
            set;
        }


        [NotifyProperty]
        public partial object Command
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial object CommandParameter
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial ContextMenu Menu
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial object Expander
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial bool IsExpanded
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Where the routed command starts; when null, OnClick uses Parent instead.
        /// </summary>
        public Element Target
        {
            get;
            set;
        }

        public MenuItem()
        {
            IsExpanded = false;
        }

        public override string ToString()
        {
            // A null Header adds nothing between the parentheses, so the result ends in "()".
            return base.ToString() + "(" + Header?.ToString() + ")";
        }

        protected void OnClick(MouseEvent e)
        {
            Trace("@OnClick ...");

            bool handled = false;

            // Command takes priority over Menu, so an item that has both never toggles its submenu
            // by click.
            if (Command != null)
            {
                Trace("@OnClick: command [" + (Command != null ? Command.ToString() : "-") + "] param [" + CommandParameter?.ToString() + "] ...");
                var target = Target ?? Parent;
                // A false return, such as no handler on the route, leaves handled false, and the
                // menu is then closed below.
                if (CommandManager.SendRoutedCommand(target, Command, CommandParameter))
                {
                    handled = true;
                }
            }
            else if (Menu != null)
            {
                Trace("at [OnClick] sub menu [" + IsExpanded + "] ...");
                // Flipping IsExpanded is what opens or closes the submenu, through the IsExpanded
                // case of OnPropertyChanged.
                var state = IsExpanded;
                IsExpanded = !state;
                handled = true;
            }

            // Reached when the routed command was not accepted, or when the item has neither
            // Command nor Menu.
            if (!handled)
            {
                Warning("W2725-12: mouse event was not handled, close context-menu ...");

                CommandManager.SendRoutedCommand(Parent, new ContextMenuCloseCommand(), null);
            }
            else
            {
                // Stopping the event keeps enclosing menu items from also reacting to a click this
                // item handled.
                e.preventDefault();
                e.stopPropagation();
            }
        }

        protected void OnMouseOver(MouseEvent e)
        {
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case "Menu":
                    UpdateExpander();
                    break;

                case "IsSelected":
                    UpdateSelectedState();
                    break;

                case "IsExpanded":
                    UpdateExpanded();
                    // Runs after UpdateExpanded, so the glyph changes only once the submenu has
                    // been attached or detached.
                    UpdateExpander();
                    break;
            }
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();

            // Skipped when the content element is not found, so the attribute then stays unset.
            if (TryGetElement("content") is Element content && Identifier != null)
            {
                content.setAttribute("data-identifier", Identifier);
            }
        }

        void UpdateSelectedState()
        {
            // Without a parent or container, nothing changes; since only an IsSelected change
            // calls this, such a missed update is not repeated.
            if (Parent != null && TryGetElement("container") is Element container)
            {
                if (IsSelected)
                {
                    container.SetClassName("MenuItemSelected");
                }
                else
                {
                    container.RemoveClassName("MenuItemSelected");
                }
            }
        }

        void UpdateExpander()
        {
            // Example: with a Menu set and IsExpanded false, this gives "▸"; expanding gives "▾";
            // with no Menu the glyph is cleared.
            Expander = Menu == null ? null : (IsExpanded ? "▾" : "▸");
        }

        void UpdateExpanded()
        {
            if (IsExpanded)
            {
                Trace("expanding ...");

                var m = (HTMLElement)GetElement("nested");
                // Expects Menu to be non-null; the submenu is shown by making the 'nested' div its
                // parent, and hidden by clearing that parent.
                Menu.Parent = m;
            }
            else
            {
                Trace("collapsing ...");

                Menu.Parent = null;
            }
        }
    }
}
