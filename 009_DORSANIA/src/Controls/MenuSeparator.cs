/*
 * An empty div that separates menu entries; it has no behaviour of its own.
 */
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <div class='.' />
    ")]
    public partial class MenuSeparator 
        : LayoutControl 
    {
        public MenuSeparator()
        {
        }
    }
}
