/*
 * Renders a clickable button bound to ClassName and Caption; a click routes a
 * PaginationNavigateCommand from the parent element, carrying the button's data context as
 * parameter.
 */
namespace DORSANIA.Controls.Pagination
{
    using DORSANIA.Attributes;
    using DORSANIA.Commands;

    [ControlTemplate(@"
        <div class='{binding path=ClassName}' onclick='OnClick'>
            <div>
                <ContentPresenter Content='{binding path=Caption}' />
            </div>
        </div>
    ")]

    public partial class PaginationHeaderButtonControl : LayoutControl
    {
        protected void OnClick()
        {
            CommandManager.SendRoutedCommand(Parent, new PaginationNavigateCommand(), DataContext);
        }
    }
}
