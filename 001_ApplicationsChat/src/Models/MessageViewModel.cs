/*
 * Loads and shows one chat message through a small state machine. Attaching a control in the
 * initial state enters Loading, which sends a read command for URI and PublicationIdentifier.
 * OnResultReceived keeps a ChatReadResult and fills URI if it is unset. OnResultComplete then
 * enters Ready when a result was kept and Failed otherwise. Entering Ready builds Header and Body
 * from the result; leaving Ready clears Body. Properties and RelatedMessages are lazy and are
 * rebuilt on their first read after their Invalidate methods run.
 */
#pragma warning disable 435

using QUASADEX.UI.Models.Abstract;
using CS2JS;
using CS2JS.Attributes;
using System;
using System.Collections.Generic;
using DORSANIA;
using DORSANIA.Model;
using Applications.Chat.Data;
using Applications.Chat.Extensions;
using QUASADEX.Commands.Workspace;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat.Models
{
	partial class MessageViewModel : InteractiveStatefulModel
		{

		class Loading : StateBase
		{
		}

		class Ready : StateBase
		{
		}

		class Failed : StateBase
		{
		}


		[NotifyProperty]
		public partial object Body
		{
			get;
			set;
		}

		[NotifyProperty]
		public partial bool EnableRelated
		{
			get;
			set;
		}

		/// <summary>
		/// Replaced by InvalidateRelatedMessages, so the listing is recomputed from the current
		/// EnableRelated and Result on the next read of RelatedMessages.
		/// </summary>
		Lazy< MessageListingModel > _relatedmessages;
		
		/// <summary>
		/// Filled from Result on first read after InvalidateProperties, and null while no result
		/// has been kept.
		/// </summary>
		Lazy<List<PropertyModel>> _properties;
		public List<PropertyModel> Properties
		{
			get
			{
				return _properties.Value;
			}
		}

		[NotifyProperty]
		public partial string PublicationIdentifier
		{
			get;
			set;
		}

		public MessageListingModel RelatedMessages
		{
			get
			{
				return _relatedmessages.Value;
			}
		}

		[NotifyProperty]
		public partial ChatReadResult Result
		{
			get;
			private set;
		}

		[NotifyProperty]
		public partial string URI
		{
			get;
			set;
		}

		public MessageViewModel()
		{
			this.Template = "working";
			
			// Both lazies are created here, so the Properties and RelatedMessages getters never
			// read a null field.
			this.InvalidateRelatedMessages();
			this.InvalidateProperties();
		} // MessageViewModel


		void InvalidateProperties()
		{
			_properties = new Lazy<List<PropertyModel>>( ValidateProperties );
		} // InvalidateProperties


		/// <summary>
		/// Returns null, not an empty list, while Result is unset. PublicationIdentifier is always
		/// listed; the other three only when non-null. For example, a result with only
		/// MessageIntent set yields two entries.
		/// </summary>
		List<PropertyModel> ValidateProperties( )
		{
			List<PropertyModel> rc;

			if (this.Result != null)
			{
				rc = new List<PropertyModel>();
				rc.Add(PropertyModel.FromColumn( "PublicationIdentifier", this.Result.PublicationIdentifier ) );
				if (this.Result.MessageIntent != null)
				{
					rc.Add(PropertyModel.FromColumn("MessageIntent", this.Result.MessageIntent));
				}
				if (this.Result.CollectionTemplate != null)
				{
					rc.Add(PropertyModel.FromColumn("CollectionTemplate", this.Result.CollectionTemplate));
				}
				if (this.Result.CollectionURI != null)
				{
					rc.Add(PropertyModel.FromColumn("CollectionURI", this.Result.CollectionURI));
				}
			}
			else
			{
				rc = null;
			}
			
			return rc;
		} // ValidateProperties
		
		void InvalidateRelatedMessages()
		{
			this._relatedmessages = new Lazy<MessageListingModel>( this.ValidateRelatedMessages );
		} // InvalidateRelatedMessages
		
		/// <summary>
		/// A listing exists only when EnableRelated is set, a result is present and its
		/// ConversationRoot reference is non-empty; otherwise null. The current message's
		/// identifier is passed along with the root.
		/// </summary>
		MessageListingModel ValidateRelatedMessages()
		{
			string rootid;
			MessageListingModel rv = null;

			if (this.EnableRelated && this.Result != null)
			{
				rootid = this.Result.GetReference("ConversationRoot");
				if (!JavaScript.Utility.IsEmptyString(rootid))
				{
					rv = new MessageListingModel();
					rv.Header = "Related Messages";
					rv.ConversationRoot = rootid;
					rv.CurrentMessagePID = this.Result.PublicationIdentifier;
				}

			}

			// Raised every time the lazy factory runs, including when it yields null.
			this.TriggerPropertyChanged("RelatedMessages");
			return rv;
		}
		
		protected override void EnterState(StateBase snew)
		{
			base.EnterState( snew );
			
			if (this.State is Loading)
			{
				this.SendLoadRequest();
			}
			else if (this.State is Ready)
			{
				// Body and Header are set before the template switches to show.
				this.OnEntryReady();
				this.Template = "show";
			}
			else if (this.State is Failed)
			{
				this.Template = "failed";
			}
		}
		
		protected override void ExitState(StateBase sold)
		{
			base.ExitState(sold);
			if (sold is Ready)
			{
				// Body exists only while Ready.
				this.Body = null;
			}
		} // ExitState
		
		/// <summary>
		/// Needs a non-null Result, which holds because OnResultComplete enters Ready only with
		/// one. Body is the main content resolved under URI (URI "a/b" with MainContentURI "c.html"
		/// gives "a/b/c.html"), else the description text, else a fixed unavailable message.
		/// </summary>
		void OnEntryReady()
		{
			ChatItemData baseitem;

			baseitem = this.Result.BaseItem;
			this.Header = baseitem.DisplayName;

			if (baseitem.MainContentURI != null)
			{
				this.Body = new StaticHtmlContentModel(this.URI + "/" + baseitem.MainContentURI);
			}
			else if (baseitem.Description != null)
			{
				this.Body = new TextResourceModel(baseitem.Description);
			}
			else
			{
				this.Body = new TextResourceModel("R4545-04: content unavailable.");
			}
			// Result is set by now, so the related listing can be built on its next read.
			this.InvalidateRelatedMessages();
		}

		protected override void OnControlAttached()
		{
			
			// Only an attach in the initial state starts loading; attaches in any other state do
			// nothing.
			if (this.State is Initial)
			{
				this.SetState( new Loading() );
			}
		} // OnControlAttached

		protected override void OnResultReceived(object result)
		{
			Boolean handled = false;
			ChatReadResult readresult;

			// Only ChatReadResult values received while Loading are kept; anything else goes to
			// the base handler.
			if ((this.State is Loading) && (readresult = result as ChatReadResult) != null)
			{	
				this.Result = readresult;
				// A URI that is already set takes precedence over the result's BaseURI.
				if (this.URI == null)
				{
					this.URI = readresult.BaseURI;
				}
				this.InvalidateProperties();
				handled = true;
			}

			if (!handled)
			{
				base.OnResultReceived( result );
			}
		} // OnResultReceived

		protected override void OnResultComplete()
		{
			
			base.OnResultComplete();
			
			// Completion outside Loading is ignored; no kept result means Failed.
			if (this.State is Loading)
			{
				if (this.Result != null)
				{
					this.SetState( new Ready() );
				}
				else
				{
					this.SetState( new Failed() );
				}
			}
		} // OnResultComplete

		void SendLoadRequest()
		{
			ChatReadCommand rrc;

			rrc = new ChatReadCommand();
			rrc.LogicalPath = this.URI;
			rrc.PublicationIdentifier = this.PublicationIdentifier;
			rrc.ResultRequested = "message-view";
			
			this.SendRequest( rrc );
		} // SendLoadRequest
		


	} // MessageViewModel
} // Applications.Chat.Models
