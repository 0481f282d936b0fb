/*
 * Holds the application-wide default styles. Construction leaves the dictionary empty. Load fills
 * it through InitializeComponent and returns it. Each entry is a Style resource, either keyed by a
 * control type with no key or by the name "centered", and built as a CombinedStyle of
 * ElementaryStyles so it is applied as inline properties.
 */
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Styles;

namespace DORSANIA
{
    /// <summary>
    /// Management of system wide resources.
    /// </summary>
    [CssStyle(typeof(TextBox), null, @"
        display: inline-block;
        width: 99%;
        border: 1px solid darkgray;
        background: white;
        font-family: consolas;
    ")]
    [CssStyle(typeof(PasswordBox), null, @"
        display: inline-block;
        width: 99%;
        border: 1px solid darkgray;
        background: white;
        font-family: consolas;
        caret-color: transparent;
        user-select: none;
    ")]
    [CssStyle(typeof(Hyperlink), null, @"
        color: blue; 
        cursor: pointer;
        text-decoration: underline;
    ")]
    [CssStyle(typeof(Button), null, @"
        cursor: pointer;
        width: 2.71cm;
        height: 1.7em;
    ")]
    [CssStyle("centered", @"
        display: flex;
        align-items: center;
        justify-content: center;
        cursor: default;
        bottom: 0;
    ")]
    [CssStyle(CssStyleScope.Global, "ActionLink", @"
        color: blue;
        cursor: pointer;
        text-decoration: underline;
    ")]
    [CssStyle(CssStyleScope.Global, "ErrorInfoMessage", @"
        border: 1px solid red;
        margin-top: 1px;
        margin-bottom: 1px;
        padding: 2px;
        background: rgba(255,0,0,0.1);
        color: rgba(16,0,0,0.7);
    ")]
    public class GlobalResourceDictionary : ResourceDictionary
    {
        public GlobalResourceDictionary()
        {
        }

        /// <summary>
        /// Must be called before use; it returns this so construction and loading fit in one
        /// expression.
        /// </summary>
        public IResourceDictionary Load()
        {
            InitializeComponent(this);
            return this;
        }

        /// <summary>
        /// Entries go into d, which is this when called from Load. A type-only identifier such as
        /// TextBox is matched by a control style lookup that passes no key.
        /// </summary>
        protected override void InitializeComponent(IResourceDictionary d)
        {
            base.InitializeComponent(d);

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    DataType = typeof(TextBox)
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new ElementaryStyle("display", "inline-block"))
                    .WithStyle(new ElementaryStyle("width", "99%"))
                    .WithStyle(new ElementaryStyle("border", "1px solid darkgray"))
                    .WithStyle(new ElementaryStyle("background", "white"))
                    .WithStyle(new ElementaryStyle("font-family", "consolas"))
                );

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    DataType = typeof(PasswordBox)
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new ElementaryStyle("display", "inline-block"))
                    .WithStyle(new ElementaryStyle("width", "99%"))
                    .WithStyle(new ElementaryStyle("border", "1px solid darkgray"))
                    .WithStyle(new ElementaryStyle("background", "white"))
                    .WithStyle(new ElementaryStyle("font-family", "consolas"))
                    .WithStyle(new ElementaryStyle("caret-color", "transparent"))
                    .WithStyle(new ElementaryStyle("user-select", "none"))
                );

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    DataType = typeof(Hyperlink)
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new ElementaryStyle("color", "blue"))
                    .WithStyle(new ElementaryStyle("cursor", "pointer"))
                    .WithStyle(new ElementaryStyle("text-decoration", "underline"))
                );

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    DataType = typeof(Button)
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new ElementaryStyle("cursor", "pointer"))
                    .WithStyle(new ElementaryStyle("width", "2.71cm"))
                    .WithStyle(new ElementaryStyle("height", "1.7em"))
                );

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    Key = "centered"
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new ElementaryStyle("display", "flex"))
                    .WithStyle(new ElementaryStyle("align-items", "center"))
                    .WithStyle(new ElementaryStyle("justify-content", "center"))
                    .WithStyle(new ElementaryStyle("cursor", "default"))
                    .WithStyle(new ElementaryStyle("bottom", "0"))
                );
        }
    }
}
