/*
 * Renders one anchor whose href, class and text are bound through the template to Location, Class
 * and Content; the class consists only of these notifying properties.
 */
using CS2JS.Attributes;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <a href='{binding path=Location,element=this}' class='{binding path=Class,element=this}'>{binding Path=Content,element=this}</a>
    ")]
    public partial class Hyperlink : LayoutControl
    {
        //
        // Public scalar data properties ...
        //

        [NotifyProperty] public partial string Location { get; set; }
        [NotifyProperty] public partial object Content  { get; set; }
        [NotifyProperty] public partial string Class    { get; set; }
    }
}
