/*
 * Button that opens a context menu of actions. Setting Actions makes the button visible only when
 * the list has at least one entry. Visibility is applied as the element's display style, both on
 * property change and after rendering. A click builds a ContextMenuOpenCommand placed under the
 * button and routes it from the parent together with the translated action list.
 */
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Model;
using DORSANIA.Templates;

namespace QUASADEX.UI.Controls.Buttons
{
    [ControlTemplate(@"
        <span name='button' class='{binding element=this,path=CssClass}' onclick='OnClick'>
            <span>
                {QUASADEX.R.ActionsMenuButtonControl.Label}
            </span>
        </span>
    ")]
    public partial class ActionsMenuButtonControl : ActionButtonControl
    {
        [NotifyProperty]
        public partial bool IsVisible { get; set; }
        [NotifyProperty]
        public partial List<object> Actions { get; set; }
        [NotifyProperty]
        public partial string CssClass { get; set; }

        public ActionsMenuButtonControl()
        {
            CssClass = "ActionCommandButton ActionButtonIcon ActionButtonEnabled";
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            if (name == nameof(Actions))
            {
                // A null or empty list hides the button. For example, two actions give true, and
                // that change runs the IsVisible branch below.
                IsVisible = Actions != null && 0 < Actions.Count;
            }
            else if (name == nameof(IsVisible))
            {
                UpdateVisibility();
            }
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // Needed because IsVisible can change before the 'button' element exists, when
            // UpdateVisibility finds nothing to style.
            UpdateVisibility();
        }

        void UpdateVisibility()
        {
            if (TryGetElement("button") is HTMLElement hr)
            {
                hr.style.setProperty("display", IsVisible ? "flex" : "none");
            }
        }

        protected void OnClick(MouseEvent e)
        {
            if (Actions != null)
            {
                List<object> actions = TranslateActions(Actions);

                var gi = new ContextMenuOpenCommand();

                gi.Owner = this;

                // Anchors the menu at the button's lower-left corner; mouse coordinates are used
                // instead when the element is missing.
                if (TryGetElement("button") is HTMLElement hr)
                {
                    var rc = hr.getBoundingClientRect();
                    gi.PageX = rc.left;
                    gi.PageY = rc.bottom;
                }
                else
                {
                    gi.PageX = e.pageX;
                    gi.PageY = e.pageY;
                }

                CommandManager.SendRoutedCommand(Parent, gi, actions);
            }
            // The default action and propagation are stopped even when Actions is null.
            e.preventDefault();
            e.stopPropagation();
        }

        /// <summary>
        /// Lets subclasses change the list before the menu gets it; the base returns it unchanged.
        /// </summary>
        protected virtual List<object> TranslateActions(List<object> actions)
        {
            return actions;
        }
    }
}
