/*
 * Shows a fixed progress message: its single template, registered under a null key, puts a div
 * with the text "working ..." into the host element.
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

    [ControlTemplate(@"
        <div>
            working ...
        </div>
    ")]
    class ProgressControl : LayoutControl
    {
		protected override void InitializeComponent (IResourceDictionary d)
		{
			base.InitializeComponent (d);
			
			// <AC_INITIALIZATION>
			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.ControlTemplate,
					Key = null
				},
				new ControlTemplate
				(
                    e =>
                    {
                        // DataContext is never read and nothing is bound, so the text stays the
                        // same whatever the control is given.
                        var f = e.ownerDocument;
                        var t_e0 = e;
						var t_e1 = e = f.createElement("div");
                        (t_e0 as Node).appendChild(t_e1);
                        e.appendChild(f.createTextNode(" working ... "));
                    }

				)
			);
			// </AC_INITIALIZATION>
		}
    }
}
