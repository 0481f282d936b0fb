using CS2JS;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA.Styles;
using DORSANIA.Templates;
using DORSANIA.Model;
using DORSANIA.Commands;

namespace DORSANIA.Controls.Table
{
    /// <summary>
    /// Two buttons with up and down arrows; the class itself adds no behaviour.
    /// </summary>
    [ControlTemplate(@"
        <button>&#x2191;</button>
        <button>&#x2193;</button>
    ")]
    internal partial class ColumnPositionControl : LayoutControl
    {
    }
}
