/*
 * Publishes a workspace through a state machine. Attaching a control in Initial enters Inquiry,
 * which sends a manifest-inquiry; completion copies any existing publication into the fields and
 * enters Editing. Effectuate in Editing enters Publishing, which sends a manifest-publish command
 * built from the fields, a copy of the access control and the selected template; completion goes
 * to Final when Result is set, otherwise Failed. Errors enter Failed, and effectuate in Failed
 * returns to Editing. The permissions table is lazy and rebuilt whenever the access control or its
 * entries change.
 */
#pragma warning disable 436

using CS2JS;
using CS2JS.Attributes;
using QUASADEX.UI;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;
using DORSANIA;
using DORSANIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Applications.Chat.Data;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat.Models
{
	partial class PublishModel : InteractiveStatefulModel
	{
		protected class Inquiry : StateBase
		{
		}

		protected class Editing : StateBase
		{
		}

		protected class Publishing : IntermediateStateBase
		{
			public Publishing( StateBase previous = null )
				: base( previous )
			{
			}
		}

		protected class Completed : StateBase
		{
		}

		protected class Failed : IntermediateStateBase
		{
			public Failed( StateBase previous )
				: base( previous )
			{
			}
		}

		/// <summary>
		/// Replaced by InvalidatePermissions, so the table is built on the next read of
		/// Permissions.
		/// </summary>
		private Lazy< TableViewModel > _permissions;

		/// <summary>
		/// Created once; building it binds Location to the selector's Location.
		/// </summary>
		private readonly Lazy< RepositorySelectionModel > _repositoryselector;

		[NotifyProperty]
		public partial ContactSelectionModel ActorSelector
		{
			get;
			set;
		}

		[NotifyProperty]
		public partial AccessControlCollection AccessControl
		{
			get;
			protected set;
		}

		[NotifyProperty]
		public partial ContactSelectionModel ContactSelector
		{
			get;
			set;
		}

		[NotifyProperty]
		public partial String DebugText
		{
			get;
			private set;
		}

		[NotifyProperty]
		public partial string Description
		{
			get;
			set;
		}

		[NotifyProperty]
		public partial String DisplayName
		{
			get;
			set;
		}

		/// <summary>
		/// Only Completed counts here, not Final.
		/// </summary>
		public bool IsCompleted
		{
			get { return this.State is Completed; }
		}

		[NotifyProperty]
		public partial String Keywords
		{
			get;
			set;
		}

		[NotifyProperty]
		public partial String Location
		{
			get;
			private set;
		}

		[NotifyProperty]
		public partial string LogoURI
		{
			get;
			set;
		}

		[NotifyProperty]
		public partial string MainContentURI
		{
			get;
			set;
		}


		public String ManifestType
		{
			get { return "PublicationManifest";  }
		}

		public TableViewModel Permissions
		{
			get
			{
				return _permissions.Value;
			}
		}

		public PublicationTemplateSelectionModel PublicationTemplateSelector
		{
			get;
			private set;
		}

		public RepositorySelectionModel RepositorySelector
		{
			get
			{
				return _repositoryselector.Value;
			}
		}
		
		[NotifyProperty]
		public partial ManifestResult Result
		{
			get;
			protected set;
		}

		[NotifyProperty]
		public partial string WorkspaceURI
		{
			get;
			set;
		}

		/// <summary>
		/// A contact chosen in ContactSelector is added as a pending read entry; ActorSelector
		/// offers owned contacts only.
		/// </summary>
		public PublishModel( )
		{
			this.PublicationTemplateSelector = new PublicationTemplateSelectionModel();
			this.ContactSelector = new ContactSelectionModel();
			this.ContactSelector.StateChanged += OnContactSelectorStateChanged;
			this.ActorSelector = new ContactSelectionModel() { OwnedOnly = true };

			this.Template = "working";

			this.DebugText = this.GetType().FullName;
			this.Header = new TextResourceModel( "{CHAT.R.PublishModel.InitialHeader}" );
			// The repository selector and its Location binding are created on first read of
			// RepositorySelector.
			this._repositoryselector = new Lazy< RepositorySelectionModel >( this.ValidateRepositorySelector );

			this.InvalidatePermissions();
		} // PublishModel

		/// <summary>
		/// Discards the built table and raises Permissions changed, so bound views read a fresh
		/// table.
		/// </summary>
		void InvalidatePermissions()
		{
			this.Trace( "M4435-08: invalidate permissions ..." );
			this._permissions = new Lazy<TableViewModel>( this.ValidatePermissions );
			this.TriggerPropertyChanged( "Permissions" );
		} // InvalidatePermissions

		/// <summary>
		/// Missing Actions are filled in place on each entry, and entries that already carry
		/// actions keep them. With no access control the table is empty and a warning is logged.
		/// </summary>
		TableViewModel ValidatePermissions()
		{
			this.Trace( "M4435-08: validate permissions ..." );
			TableViewModel rv = new PermissionTable();
			List<AccessControlEntry> entries;

			rv.BeginUpdate();
			rv.Clear();

			entries = this.AccessControl?.Entries;
			if (entries != null)
			{	
				foreach(AccessControlEntry entry in entries)
				{
					if (entry.Actions == null)
					{
						entry.Actions = this.PermissionGetActions( entry );
					}
					rv.AddRow(entry);
				}
			}
			else
			{
				this.Warning( "W4392-06: access control unavailable.");
			}

			rv.EndUpdate();
			return rv;
		}


		/// <summary>
		/// Location has a private setter and the shown code assigns it nowhere, so this binding is
		/// its only source.
		/// </summary>
		RepositorySelectionModel ValidateRepositorySelector( )
		{
			var rv = new RepositorySelectionModel();
			
			BindingFactory.SetBinding( this, "Location", BindingFactory.CreateBinding( rv, "Location") );			
			return rv;
		} // ValidateRepositorySelector
		
		/// <summary>
		/// Removes by instance from the current list; returns false and leaves the table as it is
		/// when there is no list or no match.
		/// </summary>
		public bool RemovePermission( AccessControlEntry entry )
		{
			Boolean success = false;
			List<AccessControlEntry> entries;

			entries = this.AccessControl?.Entries;
			if (entries != null)
			{
				success= entries.Remove( entry );
			}

			if (success)
			{
				this.InvalidatePermissions();
			}
			return success;
		} // RemovePermission

		/// <summary>
		/// Edits the entry in place and always returns true.
		/// </summary>
		public bool GrantWritePermission( AccessControlEntry entry )
		{
			// The actions are rebuilt for the new permission, which offers no grant-write.
			entry.Permission = "write";
			entry.Actions = null;
			this.InvalidatePermissions();
			return true;
		} // GrantWritePermission

		/// <summary>
		/// Inquiry and Publishing send their request on entry; Editing revalidates so CanEffectuate
		/// matches the current DisplayName.
		/// </summary>
		protected override void EnterState(StateBase snew)
		{
			base.EnterState( snew );
			
			if (this.State is Initial)
			{
				// we do nothing here.
			}
			else if (this.State is Inquiry)
			{
				this.Template = "working";
				this.SendInquiryRequest();
			}
			else if (this.State is Editing)
			{
				this.Template = "editing";
				this.ValidateInput();
			}
			else if (this.State is Publishing)
			{
				this.Template = "working";
				this.SendPublishRequest();
			}
			else if (this.State is Completed)
			{
				this.Template = "completed";
			}
			else if (this.State is Failed)
			{
				this.Template = "error";
			}
			else if (this.State is Final)
			{
				this.Template = "completed";
			}

			
		} // EnterState
		protected virtual void SendInquiryRequest()
		{
			var req = new ChatManifestCommand();
			req.Action = "manifest-inquiry";
			req.LogicalPath = this.WorkspaceURI;

			this.SendRequest( req );
		} // SendInquiryRequest
		
		protected virtual void SendPublishRequest()
		{
			this.SendRequest(this.CreatePublishCommand() );
		} // SendPublishRequest

		/// <summary>
		/// Runs on every selector state change; only a ContactModel selection is added.
		/// </summary>
		private void OnContactSelectorStateChanged(object sender, EventArgs e)
		{
			var newcontact = this.ContactSelector.Selection as ContactModel;
			if (newcontact != null)
			{
				this.OnContactAdd( newcontact.UPN );
			}
		}
		
		/// <summary>
		/// Creates the collection and list on demand and adds the name as a pending read entry
		/// unless an entry with that UserName already exists, so adding "x" twice keeps one entry.
		/// The selection is cleared and the table rebuilt in either case.
		/// </summary>
		protected virtual void OnContactAdd( String name )
		{
			AccessControlEntry ace, match = null;

			this.AccessControl = this.AccessControl ?? new AccessControlCollection();
			this.AccessControl.Entries = this.AccessControl.Entries ?? new List<AccessControlEntry>();

			foreach(AccessControlEntry curace in this.AccessControl.Entries)
			{
				if (curace.UserName == name)
				{
					match = curace;
					break;
				}
			}
			
			if (match  == null)
			{
				ace = new AccessControlEntry(name, "read");
				ace.Status = "pending";
				this.AccessControl.Entries.Add( ace );
			}

			this.ContactSelector.ClearSelection();
			this.InvalidatePermissions();
		}

		/// <summary>
		/// Every entry gets a remove action and read entries also get grant-write, so "read" yields
		/// two actions and "write" yields one.
		/// </summary>
		List<object> PermissionGetActions( AccessControlEntry entry )
		{
			List<object> rv = new List<object>();
			ActionCommandDescriptor acmd;

			{
				acmd = new ActionCommandDescriptor();
				acmd.Type = "action-command";
				acmd.Text = "action:ChatPermissionRemoveUICommand";
				acmd.Header = "{CHAT.R.Permission.Remove.CommandLabel}";
				rv.Add( acmd );
			}

			if ("read" == entry.Permission)
			{
				{
					acmd = new ActionCommandDescriptor();
					acmd.Type = "action-command";
					acmd.Text = "action:ChatPermissionGrantWriteUICommand";
					acmd.Header = "{CHAT.R.Permission.GrantWrite.CommandLabel}";
					rv.Add( acmd );
				}
			}

			return rv;
		}
		
		/// <summary>
		/// Copies each entry with the copy constructor and then sets Status. The result always has
		/// a non-null Entries list, so the publish command never carries the model's own list.
		/// </summary>
		protected AccessControlCollection CloneAccessControl()
		{
			var rv = new AccessControlCollection();
			AccessControlEntry cloned;

			rv.Entries = new List<AccessControlEntry>();

			List<AccessControlEntry> entries;
			entries = this.AccessControl?.Entries;
			if (entries != null)
			{
				foreach (AccessControlEntry current in entries )
				{
					cloned = new AccessControlEntry( current );
					cloned.Status = current.Status;
					rv.Entries.Add( cloned );
				}
			}
			return rv;
		} // CloneAccessControl

		protected virtual object CreatePublishArgument()
		{
			var pp = new PublicationProperties();

			pp.DisplayName = this.DisplayName;
			pp.Description = this.Description;
			pp.Keywords = this.Keywords;
			pp.MainContentURI = this.MainContentURI;
			pp.LogoURI = this.LogoURI;
			return pp;
		} // CreatePublishArgument
		
		protected virtual object CreatePublishCommand()
		{
			ChatManifestCommand pubcmd;

			this.Trace( "M4421-02: @CreatePublishCommand");
			
			pubcmd = new ChatManifestCommand();
			pubcmd.LogicalPath = this.WorkspaceURI;
			pubcmd.Action = "manifest-publish";
			pubcmd.Argument = this.CreatePublishArgument();
			
			pubcmd.AccessControl = this.CloneAccessControl();
			// Template is set only when the selection is a PublicationTemplate.
			var ct = this.PublicationTemplateSelector.Selection as PublicationTemplate;
			if (ct != null)
			{
				pubcmd.Template = ct.PublicationType;
			}


			return pubcmd;
		} // CreatePublishCommand

		/// <summary>
		/// Returns true when a transition happens: Editing to Publishing, Failed to Editing, or
		/// Completed to Final; false in any other state.
		/// </summary>
		protected override bool OnEffectuate()
		{
			bool rc = false;
			
			if (this.State is Editing)
			{
				this.SetState( new Publishing() );
				rc = true;
			}
			else if (this.State is Failed)
			{
				this.SetState( new Editing() );
				rc = true;
			}
			else if (this.State is Completed)
			{
				this.SetState( new Final() );
				rc = true;
			}
			return rc;
		} // OnEffectuate

		/// <summary>
		/// Goes back to Editing and returns false only for a Failed whose Previous is Publishing,
		/// which is the Failed that OnResultComplete creates when publishing yields no result.
		/// Every other case uses the base cancel.
		/// </summary>
		protected override bool OnCancel()
		{
			var curfailed = this.State as Failed;
			if (curfailed != null && curfailed.Previous is Publishing)
			{
				this.SetState( new Editing() );
				return false;
			}
			else
			{
				return base.OnCancel();
			}
		} // OnCancel
		
		protected override void OnControlAttached()
		{
			base.OnControlAttached();
			
			if (this.State is Initial)
			{
				this.SetState( new Inquiry() );
			}
		} // OnAttached

		/// <summary>
		/// If the current state is intermediate, its own Previous is recorded instead. For example,
		/// an error while in Failed(Inquiry) records Inquiry again. The Publishing that
		/// OnEffectuate creates has no previous state, so an error there records null.
		/// </summary>
		protected override void OnErrorReceived( )
		{
			StateBase previous;

			base.OnErrorReceived();

			previous = this.State;
			if (previous is IntermediateStateBase previous2)
				previous = previous2.Previous;

			this.SetState( new Failed( previous ) );
		} // OnErrorReceived

		/// <summary>
		/// DisplayName changes recompute CanEffectuate; a new AccessControl rebuilds the
		/// permissions table.
		/// </summary>
		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged( name );
			switch( name )
			{
				case "DisplayName":
					this.ValidateInput();
					break;
				case "AccessControl":
					this.Trace( "AccessControl := " + this.AccessControl );
					this.InvalidatePermissions();
					break;
			}
		} // OnPropertyChanged

		/// <summary>
		/// Only a ManifestResult received during Inquiry is captured; every other result, including
		/// those during Publishing, goes to the base handler.
		/// </summary>
		protected override void OnResultReceived( object result )
		{
			Boolean captured = false;
			ManifestResult mr;
			
			if (this.State is Inquiry)
			{
				mr = result as ManifestResult;
				if (mr != null)
				{
					captured = this.CaptureInquiryResult( mr );
				}
			}
			
			if ( ! captured )
			{
				base.OnResultReceived( result );
			}
		} // OnResultReceived

		/// <summary>
		/// Inquiry completion always enters Editing, even when no manifest was captured. Publishing
		/// with no Result fails with Publishing as Previous.
		/// </summary>
		protected override void OnResultComplete()
		{
			base.OnResultComplete();
			if (this.State is Inquiry)
			{
				this.ApplyExisting();
				this.SetState( new Editing() );
			}
			else if (this.State is Publishing)
			{
				if (this.Result == null)
				{
					this.Error = new UIErrorInfo( "M4382-19: no result received." );
					this.SetState( new Failed( this.State ) );
				}
				else
				{
					this.SetState( new Final() );
				}
			}
			return;
		} // OnResultComplete

		/// <summary>
		/// Runs after the fields are copied; by default it rebuilds the permissions table.
		/// </summary>
		protected virtual void OnApplyExisting( PublicationProperties record )
		{
			this.InvalidatePermissions();
		}

		/// <summary>
		/// Copies the existing publication's fields over the editor fields, nulls included.
		/// AccessControl is replaced only when the publication has one; otherwise the template
		/// default set during capture stays.
		/// </summary>
		void ApplyExisting()
		{
			if (this.Result != null)
			{
				var pub = this.Result.Content as PublicationProperties;
				if (pub != null)
				{
					this.DisplayName = pub.DisplayName;
					this.Description = pub.Description;
					this.Keywords = pub.Keywords;
					this.MainContentURI = pub.MainContentURI;
					this.LogoURI = pub.LogoURI;
					
					if (pub.AccessControl != null)
					{
						this.AccessControl = pub.AccessControl;
					}

					this.OnApplyExisting( pub );
				}
				else
				{
					this.Warning( "W4385-10: result [" + this.Result + "] was not used." );
				}
			}
			else
			{
				this.Warning( "W4392-04: result not available.");
			}
			return;
		}

		/// <summary>
		/// The first option becomes the selection, and its default access control becomes the
		/// starting access control. A null or empty list leaves both unchanged. Always returns
		/// true, so a captured manifest never reaches the base handler.
		/// </summary>
		Boolean CaptureInquiryResult( ManifestResult mr )
		{
			PublicationTemplate pt;
			List<PublicationTemplate> pts = mr.PublicationOptions;

			if (pts != null)
			{
				this.PublicationTemplateSelector.PublicationTemplates = pts;
				if (0 < pts.Count)
				{
					pt = pts[0];
					this.Trace( "M4435-07: using publication template " + pt.PublicationType + " ..." );
					this.PublicationTemplateSelector.SetSelection( pt );
					this.AccessControl = pt.DefaultAccessControl;
				}
			}

			this.Result = mr;
			return true;
		} // CaptureInquiryResult

		void ValidateInput()
		{
			// An empty DisplayName disables effectuate, so Editing cannot move on to Publishing.
			var canedit = ! JavaScript.Utility.IsEmptyString( this.DisplayName );
			this.CanEffectuate = canedit;
			// The dialog's OK button follows CanEffectuate when the state changes.
			this.TriggerStateChanged();
		} // ValidateInput

	} // PublishModel
} // Applications.Chat.Models
