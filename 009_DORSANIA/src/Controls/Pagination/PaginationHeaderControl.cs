/*
 * Draws the header of a paginated view from a PaginationHeaderModel DataContext. The template
 * binds a menu button, indications and an expander toggle, previous and next buttons around page
 * items rendered as PaginationHeaderButtonControl, a suffix, and a collapsible expander area. The
 * code only turns the previous and next clicks into NavigateToPages calls on the model, and
 * collapses the expander on PaginationFilteringCloseCommand. Everything else goes to
 * LayoutControl.
 */
using CS2JS.Attributes;
using JSC = CS2JS.JavaScript.RTE;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS;
using CS2JS.DotNet;

using DORSANIA;
using DORSANIA.Extensions;
using DORSANIA.Attributes;
using JQEX=DORSANIA.Extensions.ElementExtensions;

using DORSANIA.Controls;
using DORSANIA.Styles;

using DORSANIA.Templates;
using DORSANIA.Commands;
using DORSANIA.Selectors;
using DORSANIA.Model;

namespace DORSANIA.Controls.Pagination
{
    /// <summary>
    /// Вспомогательное описание для страниц в заголовке
    /// Данный класс является вспомогательным для работы пагинатора, и использовать его
    /// вне класса пагинатора не рекомендуется. Описание свойств underlying control см в LayoutControl
    /// 
    /// @category Control
    /// 
    /// </summary>
    [ControlTemplate(@"
        <div class='.' >
            <span>
                <ContentPresenter Content='{MenuButton}' />
            </span>
            <span class='HorizontalActionLinkContainer'>
                <ItemsControl ElementTag='span' ItemsSource='{Indications}' />
            </span>
            <span isvisible='{IsExpandable}' title='Toggle Filtering Panel'>
                <ExpanderButtonControl IsVisible='1' IsExpanded='{IsExpanded}' />
            </span>
            <div class='PaginatorContainer' isvisible='{IsPaginatorVisible}'>
                <span class='PaginationHorizontalContainer'>
                    <button name='previous' class='PaginationHeaderButton'
                        onclick='OnPreviousPages'
                        isenabled='{IsPreviousEnabled}' > 
                        &lt;
                    </button>
                    <div class='PaginationItemsContainer'>
                        <ItemsControl ItemsSource='{Items}' />
                    </div>
                    <button name='following' class='PaginationHeaderButton'
                        onclick='OnFollowingPages'
                        isenabled='{IsFollowingEnabled}'> 
                        &gt;
                    </button>
                    <div class='PaginationSuffix'>
                        <span>
                            <ContentPresenter Content='{Suffix}' />
                        </span>
                    </div>
                </span>
            </div>
        </div>
        <div isvisible='{IsExpanded}'>
            <ContentPresenter Content='{ExpanderContent}' />
        </div>
    ")]
    [DataTemplate(typeof(PaginationItem), typeof(PaginationHeaderButtonControl))]
    [CssStyle(CssStyleScope.Global,"PaginationHeaderControl",@"
        display: flex;
        flex-direction: row;
        margin-top: 4px;
        margin-bottom: 4px;
        color: gray;
        align-items: center;
        user-select: none;
        gap: 2px 2px;
        justify-content: flex-start;
        flex-wrap: nowrap;
    ")]
    [CssStyle(CssStyleScope.Global, "PaginationItemsContainer", @"
        display: flex;
        flex-direction: row;
        align-items: center;
        gap: 3px 3px;
    ")]
    [CssStyle(CssStyleScope.Global, "PaginationSuffix", @"
        display: flex;
        font-size: small;
        flex-direction: row;
        align-items: center;
        gap: 2px 2px;
    ")]
    public partial class PaginationHeaderControl : LayoutControl
    {
        public PaginationHeaderControl()
        {
        }

        // Returns true only when this method or the base class handled the command. If DataContext
        // is not a PaginationHeaderModel, every command, including
        // PaginationFilteringCloseCommand, goes straight to the base.
        protected override bool ExecuteCommand(object command, object parameter)
        {
            var result = false;
            // The as cast yields null for any other DataContext type, which skips the local
            // handling without throwing.
            var paginator = this.DataContext as PaginationHeaderModel;

            if (paginator != null)
            {
                if (command is PaginationFilteringCloseCommand)
                {
                    // The template binds both the expander area's visibility and the expander
                    // button's IsExpanded to this model property.
                    paginator.IsExpanded = false;
                    result = true;
                }
            }

            // The base runs only when the local branch did not claim the command. While a model is
            // present, PaginationFilteringCloseCommand never reaches LayoutControl.
            if (!result)
            {
                result = base.ExecuteCommand(command, parameter);
            }

            return result;
        }

        // This is the onclick handler of the 'following' button in the template. With no
        // PaginationHeaderModel in DataContext, the click does nothing.
        protected void OnFollowingPages()
        {
            var pagination = this.DataContext as PaginationHeaderModel;

            if (pagination != null)
            {
                // Passing true moves forward. Whether the button is clickable comes from the
                // IsFollowingEnabled binding, not from a check here.
                pagination.NavigateToPages(true);
            }
        }

        // This is the onclick handler of the 'previous' button; it mirrors OnFollowingPages but
        // passes false to NavigateToPages.
        protected void OnPreviousPages()
        {
            var pagination = this.DataContext as PaginationHeaderModel;

            if (pagination != null)
            {
                pagination.NavigateToPages(false);
            }
        }
    }
}
