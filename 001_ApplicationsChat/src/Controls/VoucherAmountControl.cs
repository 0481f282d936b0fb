namespace Applications.Chat.Controls
{
    using CS2JS.JavaScript.HTML;
    using DORSANIA;
    using DORSANIA.Attributes;
    using DORSANIA.Controls;
    using DORSANIA.Extensions;
    using DORSANIA.Templates;

    /// <summary>
    /// Displays a voucher amount with its unit such as '10 Cents'.
    /// </summary>
    /// <remarks>
    /// <para>This does not include any controls for acquiring the voucher ;
    /// it is just a visual representation. </para>
    /// </remarks>
    [ControlTemplate(@"
        <span class='{binding element=this,path=CssClass}'>
            <span class='AmountText'>
                <ContentPresenter Content='{AmountText}' />
            </span>
            <span class='VoucherUnit'>
                <ContentPresenter Content='{Unit}' />
            </span>
        </span>
    ")]
    class VoucherAmountControl : LayoutControl
    {
        /// <summary>
        /// Can be used to override the 'VoucherAmount' CSS class.
        /// </summary>
        public string CssClass { get; set; }

        // -- verbatim creator
        /// <summary>The rendering action for the VoucherAmountControl element</summary>
        private void Render_242(Element __e)
        {
            Document __document = __e.ownerDocument;
            Element __d = __e, __m;
            Control __p = null;
            object __DataContext = DataContext;
            __d = __e; __e = __document.createElement("span"); __d.appendChild(__e);
            // The class attribute is bound to this control's CssClass, not the data context, so a
            // change to CssClass updates the outer span's class.
            BindingFactory.SetElementAttributeBinding(__e, "class", BindingFactory.CreateBinding(this, "CssClass"));
            __m = __e; __e = __document.createElement("span"); __m.appendChild(__e);
            __e.setAttribute("class", "AmountText");
            Control __s = __p;
            __p = new ContentPresenter();
            __p.DataContext = __p.DataContext ?? __DataContext;
            // AmountText and Unit are read from the data context, so the caller's view model
            // decides both the number and the unit text, for example "10" and "Cents".
            BindingFactory.SetBinding(__p, "Content", BindingFactory.CreateBinding(__DataContext, "AmountText"));
            __p.Parent = __e;
            __p = __s;
            __e = __m;
            __m = __e; __e = __document.createElement("span"); __m.appendChild(__e);
            __e.setAttribute("class", "VoucherUnit");
            __s = __p;
            __p = new ContentPresenter();
            __p.DataContext = __p.DataContext ?? __DataContext;
            BindingFactory.SetBinding(__p, "Content", BindingFactory.CreateBinding(__DataContext, "Unit"));
            __p.Parent = __e;
            __p = __s;
            __e = __m;
            __e = __d;
        }
        // -- verbatim zeroing constructor
        /// <summary>Initializer for the class 'VoucherAmountControl'.</summary>
        public VoucherAmountControl()
        {
            // Default class for the outer span; setting CssClass replaces it rather than adding to
            // it, so a custom value drops the "VoucherAmount" styling.
            CssClass = "VoucherAmount";
        }
        // -- verbatim componentInitializer
        /// <summary>initializer for the class</summary>
        protected override void InitializeComponent(IResourceDictionary __d)
        {
            base.InitializeComponent(__d);
            __d.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate }, new ControlTemplate (Render_242));
        }
    }
}
