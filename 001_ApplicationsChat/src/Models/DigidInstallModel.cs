/*
 * Drives a credential install-and-login flow as a state machine: attaching a control in the
 * Initial state starts a status inquiry, each request state sends one ChatStatusCommand, and
 * OnResultReceived stores the reply that OnResultComplete then turns into the next state. States
 * that need the user wait for OnEffectuate, which either sends the next request or restarts the
 * inquiry. Every state entry sets the view template and rebuilds the action buttons, and any
 * request error leads to Failed.
 */
using System;
using System.Collections.Generic;
using CS2JS;
using DORSANIA;
using CS2JS.JavaScript;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.DotNet;
using CS2JS.Attributes;
using QUASADEX;
using QUASADEX.Commands;
using Applications.Chat.Data.DIGID;
using Applications.Chat.Commands;
using Applications.Chat.Data;
using Applications.Chat.Controls;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI;

namespace Applications.Chat.Models
{
	partial class DigidInstallModel : InteractiveStatefulModel
	{
		/// <summary>
		/// The list is built on the first read after each InvalidateActions, from the state current
		/// at that read.
		/// </summary>
		public List<object> Actions 
		{ 
			get { return _actions.Value; } 
		}

		/// <summary>
		/// Swapping in a new Lazy defers ValidateActions to the next read, and the Actions
		/// notification tells listeners to read again.
		/// </summary>
		void InvalidateActions()
		{ 
			_actions = new Lazy<List<object>>(ValidateActions); 
			TriggerPropertyChanged("Actions");
		}

		Lazy<List<Object>> _actions;

		/// <summary>
		/// Unavailable, PasswordRequired and RepositorySelect get an OK button, while Failed and
		/// Available get an accept button. Initial, Final and the request states get an empty list,
		/// so no button is offered while a request is pending.
		/// </summary>
		List<Object> ValidateActions()
		{ 
			var actions = new List<object>();

			if ((State is Unavailable) || (State is PasswordRequired) || (State is RepositorySelect))
			{
				actions.Add(DialogModel.CreateOKButton(true));
			}
			else if ((State is Failed) || (State is Available))
			{
				actions.Add(DialogModel.CreateAcceptButton());
			}

			Trace("M4657-20: validated " + actions.Count + " actions.");

			return actions; 
		}

		/// <summary>
		/// Lazy, so the selector and its binding exist only once RepositorySelector is first read.
		/// </summary>
		readonly Lazy<RepositorySelectionModel> _repositoryselector;

		RepositorySelectionModel ValidateRepositorySelector()
		{ 
			// Binding RepositoryURI to the selector's Location lets the repository picked there
			// become the Repository sent by SessionLogin.
			var rs = new RepositorySelectionModel() { EnableAdvertisement = true };

			// note that this model will be configured
			// to use the the default "way of contact";
			// i.e. the HTTP request/response handler
			// of the containing control.

			BindingFactory.SetBinding(
				this, "RepositoryURI", 
				BindingFactory.CreateBinding(rs, "Location")
				);

			return rs;
		}

		protected Applications.Chat.Data.DIGID.DigidFlowParameters P { get; }

		public RepositorySelectionModel RepositorySelector
		{
			get { return _repositoryselector.Value; }
		}

		[NotifyProperty]
		public partial string RepositoryURI { get; set; }

		public string UserName { get; set; }

		public string ServiceURI { get; set; }

		[NotifyProperty]
		public partial DigidStatusResult Status { get; private set; }

		[NotifyProperty]
		public partial Applications.Chat.Data.SessionStatusResult SessionStatus { get; private set; }

		public bool IsAvailable
		{ 
			get { return State is Available; } 
		}

		/// <summary>
		/// Marker states carry no data; only their type is tested by the handlers below.
		/// </summary>
		class InquirePfxStatus : StateBase
		{
		}

		class Available : StateBase
		{
		}

		class Unavailable : StateBase
		{
		}

		class RequestCert : StateBase
		{
		}

		class PasswordRequired : StateBase
		{
		}

		class PasswordCheck : StateBase
		{
		}

		class RepositorySelect : StateBase
		{
		}

		class SessionLogin : StateBase
		{
		}

		/// <summary>
		/// Previous holds the state that was active when the error or failed login arrived.
		/// </summary>
		class Failed : StateBase
		{
			public StateBase Previous { get; }

			public Failed(StateBase previous)
			{
				Previous = previous;
			}
		}

		/// <summary>
		/// The constructor sends nothing; the flow starts in OnControlAttached.
		/// </summary>
		public DigidInstallModel(DigidFlowParameters p)
		{
			Verbose = true;

			// we are using a custom template (wrapping a working icon)
			// at the beggining of our model. the following line switches
			// to this template.

			Template = "working";
 
			P = p;

			InvalidateActions();

			_repositoryselector = new Lazy<RepositorySelectionModel>(
				ValidateRepositorySelector
				);
		}

		protected override void EnterState(QUASADEX.UI.Models.Abstract.InteractiveStatefulModel.StateBase snew)
		{
			base.EnterState(snew);

			if (snew is InquirePfxStatus)
			{
				// The reply is stored by OnResultReceived and evaluated in OnResultComplete.
				SendRequest(
					new ChatStatusCommand()
					{
						Action = "digid-status", 
						UserName = UserName, 
						URI = ServiceURI
					}
					);

				Template = "working";
			}
			else if (State is Unavailable)
			{
				Template = "unavailable";
			}
			else if (State is Available)
			{
				Template = "available";
			}
			else if (State is RepositorySelect)
			{
				Template = "repository-select";
			}
			else if (State is SessionLogin)
			{
				SendRequest(
					new ChatStatusCommand()
					{
						Action = "digid-login", 
						Repository = RepositoryURI,
						UserName = UserName, 
						URI = ServiceURI
					}
					);

				Template = "working";
			}
			else if (State is RequestCert)
			{
				// The password is read from the control when this state is entered, and it is null
				// if no DigidInstallControl is attached.
				SendRequest(
					new ChatStatusCommand()
					{
						Action = "digid-certreq", 
						UserName = UserName, 
						Password = ReadPassword(), 
						URI = ServiceURI
					}
					);

				Template = "working";
			}
			else if (State is PasswordRequired)
			{
				Template = "password";
			}
			else if (State is PasswordCheck)
			{
				SendRequest(
					new ChatStatusCommand()
					{
						Action = "digid-open", 
						UserName = UserName, 
						Password = ReadPassword(),
						URI = ServiceURI
					}
					);

				Template = "working";
			}
			else if (State is Failed)
			{
				Template = "failed";
			}
			else if (State is Final)
			{
				Template = "working";
			}

			// Runs after the template switch so that the buttons match the state just entered.
			InvalidateActions();
		}

		protected override void OnControlAttached()
		{
			base.OnControlAttached();

			// Only the first attach in Initial starts the flow, so a later attach does not restart
			// it.
			if (State is Initial)
			{
				ReadQueryParameters();
			}
		}

		protected override void OnResultReceived(object result)
		{
			// Only a reply of the type expected for the current state sets ok; a reply of any
			// other type falls through to the base handling.
			bool ok = false; // captured a (possibly expected) response;

			// handle the case where the result is an expected one;
			// should-be-result of requests (initial status, creation
			// result, opening result), otherwise the base class logic
			// is used.

			if ((State is InquirePfxStatus) || (State is RequestCert) || (State is PasswordCheck))
			{
				var s = result as DigidStatusResult;

				if (s != null)
				{
					ok = CaptureStatus(s);
				}
			}
			else if (State is SessionLogin)
			{
				var sl = result as SessionStatusResult;

				if (sl != null)
				{
					SessionStatus = sl;
					ok = true;
				}
			}

			if (!ok)
			{
				base.OnResultReceived(result);
			}
		}

		/// <summary>
		/// Copying SelectedRepository into RepositoryURI lets a repository already chosen on the
		/// service side feed the login without the selector.
		/// </summary>
		private bool CaptureStatus(DigidStatusResult status)
		{
			Status = status;
			RepositoryURI = Status.SelectedRepository;

			return true;
		}

		/// <summary>
		/// An error from any request ends in Failed, keeping the current state as Previous.
		/// </summary>
		protected override void OnErrorReceived()
		{
			base.OnErrorReceived();

			// fatal error ...

			SetState(new Failed(State));
		}

		protected override void OnResultComplete()
		{
			base.OnResultComplete();

			// For example, a credential that is available with no repository selected leads to
			// RepositorySelect, and its OK button then leads to SessionLogin. A missing credential
			// that needs a password leads to PasswordRequired, and in all other cases the state
			// becomes Unavailable.
			if ((State is InquirePfxStatus) || (State is RequestCert) || (State is PasswordCheck))
			{
				if (Status.IsCredentialAvailable)
				{
					if (Status.IsRepositorySelected)
					{
						SetState(new Available());
					}
					else
					{
						SetState(new RepositorySelect());
					}
				}
				else if (Status.IsPasswordRequired)
				{
					SetState(new PasswordRequired());
				}
				else
				{
					SetState(new Unavailable());
				}
			}
			else if (State is SessionLogin login)
			{
				// SessionStatus is set only when a SessionStatusResult arrived during
				// SessionLogin.
				if (SessionStatus != null)
				{
					SetState(new Final());
				}
				else
				{
					SetState(new Failed(login));
				}
			}
		}

		/// <summary>
		/// Returns true when this model handled the confirmation, and defers to the base class in
		/// the other states.
		/// </summary>
		protected override bool OnEffectuate()
		{
			if (State is Unavailable)
			{
				SetState(new RequestCert());
				return true;
			}
			else if (State is Failed)
			{
				ReadQueryParameters();
				return true;
			}
			else if (State is PasswordRequired)
			{
				SetState(new PasswordCheck());
				return true;
			}
			else if (State is Available)
			{
				SetState(new SessionLogin());
				return true;
			}
			else if (State is RepositorySelect)
			{
				SetState(new SessionLogin());
				return true;
			}
			else
			{
				return base.OnEffectuate();
			}
		}

		/// <summary>
		/// UserName and ServiceURI are copied again from P, so a retry from Failed drops any edits
		/// before the inquiry starts again.
		/// </summary>
		private void ReadQueryParameters()
		{
			// initialize configuration values from the given query parameters 
			// ... so that editing can capture their values.

			UserName = P.UserName;
			ServiceURI = P.ServiceURI;

			SetState(new InquirePfxStatus());
		}

		string ReadPassword()
		{
	        return (AttachedControl as DigidInstallControl)?.ReadPassword();
		}
	}
}
