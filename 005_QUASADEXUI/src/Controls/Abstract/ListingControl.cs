/*
 * Handles table interactions for a listing whose data context is a ListingModel. A column header
 * notification whose parameter is a ColumnHeaderControl sets the model's sorting column. A
 * filtering clear command clears the model's filtering. Anything the model does not handle goes to
 * InteractiveControl. The template's 'dialog' element gives StartDialog a place for dialogs.
 */
using QUASADEX.UI.Models.Abstract;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using QUASADEX.UI.Controls.Buttons;

namespace QUASADEX.UI.Controls.Abstract
{
    [ControlTemplate(@"
        <div class='.'>
            <div isvisible='{IsHeaderVisible}'>
                <header class='HorizontalContainer'>
                    <div>
                        <ActionsMenuButtonControl Actions='{Actions}' />
                    </div>
                    <div>
                        <ContentPresenter Content='{Header}' />
                    </div>
                    <div class='Spacer' />
                </header>
            </div>
            <div name='dialog' />
            <div>
                <ContentPresenter Content='{LeadingSection}' />
            </div>
            <div>
                <ContentPresenter Content='{Error}' />
            </div>
            <div isvisible='{IsTableVisible}'>
                <ContentPresenter Content='{Table}' />
            </div>
        </div>
    ")]
    public partial class ListingControl : InteractiveControl
    {
        protected override bool ExecuteCommand(object command, object parameter)
        {
            var eh = false;

            if (DataContext is ListingModel cm)
            {
                // Both the command type and the parameter type must match; a header notification
                // with any other parameter falls through to the base class.
                if (command is ColumnHeaderNotification &&
                    parameter is ColumnHeaderControl ch)
                {
                    eh = cm.SetSortingColumn(ch);
                }
                else if (command is PaginationFilteringClearCommand)
                {
                    eh = cm.ClearFiltering();
                }
            }
            if (!eh)
            {
                eh = base.ExecuteCommand(command, parameter);
            }

            return eh;
        }
    }
}
