/*
 * Shows a single message in one of three states. Each state is a control template that builds a
 * section with class MessageViewControl and a header bound to Header. "working" adds a localized
 * loading indication, "failed" binds Error, and "show" lays out a ListingTable of participant and
 * property rows followed by Body and RelatedMessages. Data templates turn each row item into table
 * cells or a ContactControl.
 */
namespace Applications.Chat.Controls
{
	using CS2JS.JavaScript.HTML;
	using DORSANIA;
	using DORSANIA.Attributes;
	using DORSANIA.Commands;
	using DORSANIA.Controls;
	using DORSANIA.Templates;

	using QUASADEX.UI.Controls.Abstract;
	using QUASADEX.UI.Models.Abstract;

	using Applications.Chat.Data;
	using Applications.Chat.Models;
	using Applications.Chat.Models.Abstract;


    [ControlTemplate("working", @"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <p>
                {DORSANIA.R.Table.Loading.Indication}
            </p>
        </section>
    ")]
    [ControlTemplate("failed", @"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </section>
    ")]
    [ControlTemplate("show", @"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <table class='ListingTable'>
                <tbody>
                    <ItemsControl ElementTag='tr' ItemsSource='{Result/Participants}' />
                </tbody>
                <tbody>
                    <ItemsControl ElementTag='tr' ItemsSource='{Properties}' />
                </tbody>

            </table>
            <p>
                <ContentPresenter Content='{Body}' />
            </p>
            <p>
                <ContentPresenter Content='{RelatedMessages}' />
            </p>
        </section>
    ")]
    [DataTemplate(typeof(ContactReferenceCollection), @"
        <td>
            <ContentPresenter Content='{Role}' />
        </td>
        <td>
            <ItemsControl ItemsSource='{Members}' />
        </td>
    ")]
    [DataTemplate(typeof(ContactReference), @"
        <ContactControl UPN='{UPN}' />
    ")]
    [DataTemplate(typeof(PropertyModel), @"
        <td>
            <ContentPresenter Content='{Label}' />
        </td>
        <td>
            <ContentPresenter Content='{Value}' />
        </td>
    ")]
	class MessageViewControl : InteractiveControl
	{
		// Registers each template in the given dictionary after the base resources. Every template
		// reads DataContext when it runs, not when it is registered. Each new child keeps any
		// DataContext it already has and otherwise falls back to that value.
		protected override void InitializeComponent(IResourceDictionary d)
		{
			base.InitializeComponent(d);

			// <AC_INITIALIZATION>
			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.ControlTemplate,
					Key = "working"
				},
				new ControlTemplate
				(
                    e =>
                    {
                        var f = e.ownerDocument;
						var t_dc = this.DataContext;
                        var t_e0 = e;
						var t_e1 = e = f.createElement("section");
                        (t_e0 as Node).appendChild(t_e1);
                        e.setAttribute("class",
                            "MessageViewControl"
                        );
                        var t_e2 = e = f.createElement("header");
                        (t_e1 as Node).appendChild(t_e2);
                        var t_c = new ContentPresenter();
                        t_c.DataContext = t_c.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c, "Content", BindingFactory.CreateBinding(t_dc, "Header"));
                        t_c.Parent = e;
                        var t_e3 = e = f.createElement("p");
                        (t_e1 as Node).appendChild(t_e3);
                        e.appendChild(f.createTextNode(" "));
                        DORSANIA.ResourceManager.AppendResource(e, @"DORSANIA.R.Table.Loading.Indication" );
                        e.appendChild(f.createTextNode(" "));
                    }

				)
			);

			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.ControlTemplate,
					Key = "failed"
				},
				new ControlTemplate
				(
                    e =>
                    {
                        var f = e.ownerDocument;
						var t_dc = this.DataContext;
                        var t_e0 = e;
						var t_e1 = e = f.createElement("section");
                        (t_e0 as Node).appendChild(t_e1);
                        e.setAttribute("class",
                            "MessageViewControl"
                        );
                        var t_e2 = e = f.createElement("header");
                        (t_e1 as Node).appendChild(t_e2);
                        var t_c = new ContentPresenter();
                        t_c.DataContext = t_c.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c, "Content", BindingFactory.CreateBinding(t_dc, "Header"));
                        t_c.Parent = e;
                        var t_e3 = e = f.createElement("p");
                        (t_e1 as Node).appendChild(t_e3);
                        var t_c1 = new ContentPresenter();
                        t_c1.DataContext = t_c1.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c1, "Content", BindingFactory.CreateBinding(t_dc, "Error"));
                        t_c1.Parent = e;
                    }

				)
			);

			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.ControlTemplate,
					Key = "show"
				},
				new ControlTemplate
				(
                    e =>
                    {
                        var f = e.ownerDocument;
						var t_dc = this.DataContext;
                        var t_e0 = e;
						var t_e1 = e = f.createElement("section");
                        (t_e0 as Node).appendChild(t_e1);
                        e.setAttribute("class",
                            "MessageViewControl"
                        );
                        var t_e2 = e = f.createElement("header");
                        (t_e1 as Node).appendChild(t_e2);
                        var t_c = new ContentPresenter();
                        t_c.DataContext = t_c.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c, "Content", BindingFactory.CreateBinding(t_dc, "Header"));
                        t_c.Parent = e;
                        var t_e3 = e = f.createElement("table");
                        (t_e1 as Node).appendChild(t_e3);
                        e.setAttribute("class",
                            "ListingTable"
                        );
                        var t_e4 = e = f.createElement("tbody");
                        (t_e3 as Node).appendChild(t_e4);
                        var t_c1 = new ItemsControl();
                        t_c1.DataContext = t_c1.DataContext ?? t_dc;
                        t_c1.ElementTag = @"tr";
                        BindingFactory.SetBinding(t_c1, "ItemsSource", BindingFactory.CreateBinding(t_dc, "Result/Participants"));
                        t_c1.Parent = e;
                        var t_e5 = e = f.createElement("tbody");
                        (t_e3 as Node).appendChild(t_e5);
                        var t_c2 = new ItemsControl();
                        t_c2.DataContext = t_c2.DataContext ?? t_dc;
                        t_c2.ElementTag = @"tr";
                        BindingFactory.SetBinding(t_c2, "ItemsSource", BindingFactory.CreateBinding(t_dc, "Properties"));
                        t_c2.Parent = e;
                        var t_e6 = e = f.createElement("p");
                        (t_e1 as Node).appendChild(t_e6);
                        var t_c3 = new ContentPresenter();
                        t_c3.DataContext = t_c3.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c3, "Content", BindingFactory.CreateBinding(t_dc, "Body"));
                        t_c3.Parent = e;
                        var t_e7 = e = f.createElement("p");
                        (t_e1 as Node).appendChild(t_e7);
                        var t_c4 = new ContentPresenter();
                        t_c4.DataContext = t_c4.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c4, "Content", BindingFactory.CreateBinding(t_dc, "RelatedMessages"));
                        t_c4.Parent = e;
                    }

				)
			);

			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.DataTemplate,
					DataType = typeof(ContactReferenceCollection)
				},
				new DataTemplate
				(
                    (dc,e) =>
                    {
                        var f = e.ownerDocument;
                        var t_e0 = e;
                        var t_e1 = e = f.createElement("td");
                        (t_e0 as Node).appendChild(t_e1);
                        var t_c = new ContentPresenter();
                        t_c.DataContext = t_c.DataContext ?? dc;
                        BindingFactory.SetBinding(t_c, "Content", BindingFactory.CreateBinding(dc, "Role"));
                        t_c.Parent = e;
                        var t_e2 = e = f.createElement("td");
                        (t_e0 as Node).appendChild(t_e2);
                        var t_c1 = new ItemsControl();
                        t_c1.DataContext = t_c1.DataContext ?? dc;
                        BindingFactory.SetBinding(t_c1, "ItemsSource", BindingFactory.CreateBinding(dc, "Members"));
                        t_c1.Parent = e;
                    }

				)
			);

			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.DataTemplate,
					DataType = typeof(ContactReference)
				},
				new DataTemplate
				(
                    (dc,e) =>
                    {
                        var t_c = new ContactControl();
                        t_c.DataContext = t_c.DataContext ?? dc;
                        BindingFactory.SetBinding(t_c, "UPN", BindingFactory.CreateBinding(dc, "UPN"));
                        t_c.Parent = e;
                    }

				)
			);

			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.DataTemplate,
					DataType = typeof(PropertyModel)
				},
				new DataTemplate
				(
                    (dc,e) =>
                    {
                        var f = e.ownerDocument;
                        var t_e0 = e;
                        var t_e1 = e = f.createElement("td");
                        (t_e0 as Node).appendChild(t_e1);
                        var t_c = new ContentPresenter();
                        t_c.DataContext = t_c.DataContext ?? dc;
                        BindingFactory.SetBinding(t_c, "Content", BindingFactory.CreateBinding(dc, "Label"));
                        t_c.Parent = e;
                        var t_e2 = e = f.createElement("td");
                        (t_e0 as Node).appendChild(t_e2);
                        var t_c1 = new ContentPresenter();
                        t_c1.DataContext = t_c1.DataContext ?? dc;
                        BindingFactory.SetBinding(t_c1, "Content", BindingFactory.CreateBinding(dc, "Value"));
                        t_c1.Parent = e;
                    }

				)
			);
			// </AC_INITIALIZATION>
		}
	}
}
