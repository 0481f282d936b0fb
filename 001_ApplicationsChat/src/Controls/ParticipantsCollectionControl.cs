/*
 * Lists a participant collection's Contacts through an ItemsControl inside a div. It handles the
 * remove-contact command for items of that list by asking the collection model to drop the
 * contact.
 */
namespace Applications.Chat.Controls
{
	using System;
	using CS2JS.JavaScript.HTML;
	using DORSANIA;
	using DORSANIA.Attributes;
	using DORSANIA.Commands;
	using DORSANIA.Controls;
	using DORSANIA.Templates;

	using QUASADEX.UI.Controls.Abstract;
	using QUASADEX.UI.Models.Abstract;

	using Applications.Chat.Commands;
	using Applications.Chat.Models;
	using Applications.Chat.Models.Abstract;


    [ControlTemplate(@"
        <div class='.'>
            <ItemsControl ItemsSource='{Contacts}' />
        </div>
    ")]
	class ParticipantsCollectionControl : InteractiveControl
	{
		/// <summary>
		/// Removal runs only when DataContext is a ParticipantsCollectionModel, the command is a
		/// ChatContactRemoveUICommand and its UserContext is a ContactModel. If any check fails or
		/// RemoveContact returns false, the command goes on to the base handler.
		/// </summary>
		protected override Boolean ExecuteCommand(Object command, Object parameter)
		{
			var __result0 = false;
			var Collection = (this.DataContext as ParticipantsCollectionModel);
			if (Collection != null)
			{
				ContactModel UPN;
				var t_command = (command as ChatContactRemoveUICommand);
				if (t_command != null && (UPN = t_command.UserContext as ContactModel) != null)
				{
					__result0 = Collection.RemoveContact(UPN.UPN);
				}
			}
			if (!__result0)
			{
				__result0 = base.ExecuteCommand(command, parameter);
			}
			return __result0;
		}

		protected override void InitializeComponent(IResourceDictionary d)
		{
			base.InitializeComponent(d);

			// <AC_INITIALIZATION>
			d.AddResource(
				new ResourceIdentifier
				{
					Kind = ResourceKind.ControlTemplate
					,Key = null
				},
				new ControlTemplate
				(
                    e =>
                    {
                        var f = e.ownerDocument;
						var t_dc = this.DataContext;
                        var t_e0 = e;
						var t_e1 = e = f.createElement("div");
                        (t_e0 as Node).appendChild(t_e1);
                        e.setAttribute("class",
                            "ParticipantsCollectionControl"
                        );
                        var t_c = new ItemsControl();
                        t_c.DataContext = t_c.DataContext ?? t_dc;
                        BindingFactory.SetBinding(t_c, "ItemsSource", BindingFactory.CreateBinding(t_dc, "Contacts"));
                        t_c.Parent = e;
                    }

				)
			);
			// </AC_INITIALIZATION>
		}
	}
}
