/*
 * Renders a tab header bound to ClassName and Header; a click sends a TabItemClickedUICommand with
 * the data context as its item.
 */
namespace DORSANIA.Controls.TabHeader
{
    using DORSANIA.Attributes;
    using DORSANIA.Commands;

    [ControlTemplate(@"
        <div class='{ClassName}' onclick='OnClick'>
            <ContentPresenter Content='{Header}' />
        </div>
    ")]

    public partial class TabItemControl : LayoutControl
    {
        protected void OnClick()
        {
            SendCommand(new TabItemClickedUICommand() { Item = DataContext }, null);
        }
    }
}
