/*
 * Builds the DOM for a credential import form and for a CredentialStatus summary table, then
 * registers both builders as templates. Render_240 follows the "editing" template. It writes a div
 * holding a leading note and a form with autocomplete off, then a table of rows for repository,
 * transfer code, user name and password, then a paragraph for the trailing section. Each embedded
 * control is created, given the form's data context unless it already has one, bound to a named
 * property of that context, and attached by setting its Parent to the table cell. Render_241 does
 * the same for a CredentialStatus passed in as dc. InitializeComponent registers Render_240 under
 * the key "editing" and Render_241 as the data template for CredentialStatus.
 */
namespace Applications.Chat.Controls
{
    using Applications.Chat.Controls.Abstract;
    using Applications.Chat.Data;
    using CS2JS.JavaScript.HTML;
    using DORSANIA;
    using DORSANIA.Attributes;
    using DORSANIA.Controls;
    using DORSANIA.Extensions;
    using DORSANIA.Templates;

    /// <summary>
    /// Provides to users the ability to import a user credential.
    /// </summary>
    [ControlTemplate("editing", @"
        <div class='.'>
            <p>
                {CHAT.R.CredentialImport.LeadingNote}
            </p>
            <form autocomplete='off'>
            <table>
                <tr>
                    <td>
                        Transfer Repository
                    </td>
                    <td>
                        <ContentPresenter Content='{RepositorySelector}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Transfer Code
                    </td>
                    <td>
                        <TextInputControl name='transfer-code' Text='{TransferCode}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        User Name
                    </td>
                    <td>
                        <TextInputControl PublicName='R4588-27b' Text='{UserName}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Password
                    </td>
                    <td>
                        <PasswordInputControl PublicName='R4588-27a' name='password' AutoComplete='new-password' />
                    </td>
                </tr>
            </table>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
            </form>
        </div>
    ")]
    [DataTemplate(typeof(CredentialStatus), @"
        <table class='PropertyListingTable'>
            <tr>
                <td class='PropertyLabel'>
                    Username
                </td>
                <td>
                    <ContentPresenter Content='{UPN}' />
                </td>
            </tr>
            <tr>
                <td class='PropertyLabel'>
                    Key Identifier
                </td>
                <td>
                    <ContentPresenter Content='{Certificate/KeyIdentifier}' />
                </td>
            </tr>
        </table>
    ")]
    class UserCredentialImportControl : UserCredentialTransferControl
    {
        // -- verbatim creator
        /// <summary>The rendering action for the UserCredentialImportControl element</summary>
        private void Render_240(Element __e)
        {
            // New nodes come from the host element's owner document so that they can be appended
            // into that same tree.
            Document __document = __e.ownerDocument;
            // __d keeps the host element, and __m, __p, __s and __as hold the div, form, table and
            // current row. __e is the element being filled, and it is set back to the saved parent
            // each time a child is done.
            Element __d = __e, __m, __p, __s, __as;
            Control __bf = null, __bh;
            // The data context is read once, so every binding below uses the context as it was
            // when rendering started.
            object __bg = DataContext;
            __d = __e; __e = __document.createElement("div"); __d.appendChild(__e);
            __e.setAttribute("class", "UserCredentialImportControl");
            __m = __e; __e = __document.createElement("p"); __m.appendChild(__e);
            // The resource text is wrapped in single-space text nodes that mirror the whitespace
            // around it in the template.
            __e.appendChild(__document.createTextNode(" ")); ResourceManager.AppendResource(__e, "CHAT.R.CredentialImport.LeadingNote"); __e.appendChild(__document.createTextNode(" "));
            // Going back to the div makes the form a sibling of the note paragraph rather than its
            // child.
            __e = __m;
            __m = __e; __e = __document.createElement("form"); __m.appendChild(__e);
            __e.setAttribute("autocomplete", "off");
            __p = __e; __e = __document.createElement("table"); __p.appendChild(__e);
            __s = __e; __e = __document.createElement("tr"); __s.appendChild(__e);
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __e.appendChild(__document.createTextNode(" Transfer Repository "));
            __e = __as;
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            // __bh saves the control in __bf (null the first time) and puts it back after this
            // control is attached; each control below repeats this save and restore.
            __bh = __bf;
            __bf = new ContentPresenter();
            // The ?? keeps a DataContext the new control may already carry; otherwise the control
            // takes the form's context.
            __bf.DataContext = __bf.DataContext ?? __bg;
            // The binding source is the form's context and not the presenter, so Content follows
            // that context's RepositorySelector.
            BindingFactory.SetBinding(__bf, "Content", BindingFactory.CreateBinding(__bg, "RepositorySelector"));
            // Parent is set only after the binding, so the control is attached with its content
            // source already in place.
            __bf.Parent = __e;
            __bf = __bh;
            __e = __as;
            // Going back to the table makes the next row its child instead of nesting it inside
            // this row.
            __e = __s;
            __s = __e; __e = __document.createElement("tr"); __s.appendChild(__e);
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __e.appendChild(__document.createTextNode(" Transfer Code "));
            __e = __as;
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __bh = __bf;
            __bf = new TextInputControl();
            __bf.DataContext = __bf.DataContext ?? __bg;
            // The control is registered under "transfer-code", the same name the template gives
            // it, so it can be looked up by that name.
            RegisterElement("transfer-code", __bf);
            BindingFactory.SetBinding(__bf, "Text", BindingFactory.CreateBinding(__bg, "TransferCode"));
            __bf.Parent = __e;
            __bf = __bh;
            __e = __as;
            __e = __s;
            __s = __e; __e = __document.createElement("tr"); __s.appendChild(__e);
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __e.appendChild(__document.createTextNode(" User Name "));
            __e = __as;
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __bh = __bf;
            __bf = new TextInputControl();
            __bf.DataContext = __bf.DataContext ?? __bg;
            ((TextInputControl)__bf).PublicName = "R4588-27b";
            // The user name field binds Text to UserName, like the transfer code field, and
            // carries its own PublicName.
            BindingFactory.SetBinding(__bf, "Text", BindingFactory.CreateBinding(__bg, "UserName"));
            __bf.Parent = __e;
            __bf = __bh;
            __e = __as;
            __e = __s;
            __s = __e; __e = __document.createElement("tr"); __s.appendChild(__e);
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __e.appendChild(__document.createTextNode(" Password "));
            __e = __as;
            __as = __e; __e = __document.createElement("td"); __as.appendChild(__e);
            __bh = __bf;
            // The password control gets no Text binding, unlike the other inputs. It is only
            // named, registered under "password" and marked for new-password autocomplete.
            __bf = new PasswordInputControl();
            __bf.DataContext = __bf.DataContext ?? __bg;
            ((PasswordInputControl)__bf).PublicName = "R4588-27a";
            RegisterElement("password", __bf);
            ((PasswordInputControl)__bf).AutoComplete = "new-password";
            __bf.Parent = __e;
            __bf = __bh;
            __e = __as;
            __e = __s;
            // Stepping back to the form places the trailing paragraph inside the form, after the
            // table.
            __e = __p;
            __p = __e; __e = __document.createElement("p"); __p.appendChild(__e);
            __bh = __bf;
            __bf = new ContentPresenter();
            __bf.DataContext = __bf.DataContext ?? __bg;
            // TrailingSection is bound on the form's data context, so whatever that property holds
            // is shown below the table.
            BindingFactory.SetBinding(__bf, "Content", BindingFactory.CreateBinding(__bg, "TrailingSection"));
            __bf.Parent = __e;
            __bf = __bh;
            __e = __p;
            __e = __m;
            // All the saved parents are unwound, so __e ends on the host element it started with.
            __e = __d;
        }

        /// <summary>The rendering action for the DataTemplate for the class CredentialStatus</summary>
        private static void Render_241(object dc, Element __e)
        {
            // The method is static, so everything it shows comes from dc and nothing comes from
            // the control instance.
            Document __document = __e.ownerDocument;
            Element __d = __e, __m, __p;
            // __s holds the control being built. In this method the save slot __as is a Control,
            // not an Element as in Render_240.
            Control __s = null;
            __d = __e; __e = __document.createElement("table"); __d.appendChild(__e);
            __e.setAttribute("class", "PropertyListingTable");
            __m = __e; __e = __document.createElement("tr"); __m.appendChild(__e);
            __p = __e; __e = __document.createElement("td"); __p.appendChild(__e);
            __e.setAttribute("class", "PropertyLabel");
            __e.appendChild(__document.createTextNode(" Username "));
            __e = __p;
            __p = __e; __e = __document.createElement("td"); __p.appendChild(__e);
            Control __as = __s;
            __s = new ContentPresenter();
            // Each presenter falls back to dc as its data context, so both bindings read from the
            // same CredentialStatus.
            __s.DataContext = __s.DataContext ?? dc;
            // The first row shows the UPN value under the Username label.
            BindingFactory.SetBinding(__s, "Content", BindingFactory.CreateBinding(dc, "UPN"));
            __s.Parent = __e;
            __s = __as;
            __e = __p;
            __e = __m;
            __m = __e; __e = __document.createElement("tr"); __m.appendChild(__e);
            __p = __e; __e = __document.createElement("td"); __p.appendChild(__e);
            __e.setAttribute("class", "PropertyLabel");
            __e.appendChild(__document.createTextNode(" Key Identifier "));
            __e = __p;
            __p = __e; __e = __document.createElement("td"); __p.appendChild(__e);
            __as = __s;
            __s = new ContentPresenter();
            __s.DataContext = __s.DataContext ?? dc;
            // The path "Certificate/KeyIdentifier" is passed exactly as written in the template
            // and is resolved against dc.
            BindingFactory.SetBinding(__s, "Content", BindingFactory.CreateBinding(dc, "Certificate/KeyIdentifier"));
            __s.Parent = __e;
            __s = __as;
            __e = __p;
            __e = __m;
            // The method ends on the host element, mirroring the unwind at the end of Render_240.
            __e = __d;
         }
        // -- verbatim zeroing constructor
        /// <summary>Initializer for the class 'UserCredentialImportControl'.</summary>
        public UserCredentialImportControl()
        {
         }
        // -- verbatim componentInitializer
        /// <summary>initializer for the class</summary>
        protected override void InitializeComponent(IResourceDictionary __d)
        {
         base.InitializeComponent(__d);
            __d.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = "editing" }, new ControlTemplate(Render_240));
            __d.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, DataType = typeof(CredentialStatus) }, new DataTemplate(Render_241));
       }
    }
}
