/*
 * Handles routed commands for a tab header whose data context is a TabHeaderModel. A
 * TabItemClickedUICommand carrying a TabItemModel selects that tab by copying the item's Tag into
 * the header model's SelectedTag. Any other command goes to the base LayoutControl handling, as
 * does a click that can't be matched to those model types.
 */
using CS2JS;
using DORSANIA.Controls;
using DORSANIA.Model;
using DORSANIA.Commands;
using DORSANIA.Attributes;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <div class='TabHeaderControl'>
            <ItemsControl ItemsSource='{Items}' />
        </div>
    ")]
    [DataTemplate(typeof(TabItemModel), typeof(Controls.TabHeader.TabItemControl))]
    public partial class TabHeaderControl : LayoutControl
    {
        protected override bool ExecuteCommand(object command, object parameter)
        {
            bool handled = false;

            // intercept commands...
            var headerModel = DataContext as TabHeaderModel;

            if (headerModel != null)
            {
                // intercept clicks...

                var clicked = command as TabItemClickedUICommand;
                if (clicked != null)
                {
                    var model = clicked.Item as TabItemModel;
                    if (model != null)
                    {
                        // The tag is written only when it differs, so a click on the tab that is
                        // already selected changes nothing but still counts as handled.
                        if (headerModel.SelectedTag != model.Tag)
                        {
                            headerModel.SelectedTag = model.Tag;
                        }
                        handled = true;
                    }
                }
            }

            // if standard implementation...
            if (handled == false)
            {
                // The base implementation sees only commands this method did not consume.
                handled = base.ExecuteCommand(command, parameter);
            }

            return handled;
        }
    }
}
