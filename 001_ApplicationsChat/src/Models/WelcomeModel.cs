/*
 * Runs the sign-in dialog as a state machine. Each state's entry sets a display template and often
 * sends one ChatStatusCommand. OnResultReceived stores the reply, and OnResultComplete uses that
 * stored value to pick the next state. The path starts with an auto-login attempt. If no session
 * user comes back, it lists authentication providers, and the chosen provider leads to a key-file
 * login, a browser redirect or a credential import. It then picks or detects a repository, starts
 * a session and ends by mounting the inventory. SessionStatus, MountStatus, Provider, UserName and
 * the key-file LoginModel are shared between these steps.
 */
using CS2JS;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Model;
using DORSANIA.Commands;
using DORSANIA.Interfaces;
using CS2JS.JavaScript;
using QUASADEX.UI;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Controls.Buttons;
using System;
using System.Collections.Generic;

using Applications.Chat.Data;
using Applications.Chat.Controls;
using DORSANIA.Extensions;
using Applications.Chat.Models;

namespace Applications.Chat.Models
{
internal partial class WelcomeModel : DialogModel
{
    #region States -----------------------------------------------------------

    /// <summary>
    /// None of these state classes carries data except RepositoryConnect, so EnterState and the
    /// result handlers choose what to do by the state's type alone.
    /// </summary>
    private class TryAutoLogin : StateBase
    {
        public TryAutoLogin()
        {
        }
    }

    private class AuthServiceInquiry : StateBase
    {
        public AuthServiceInquiry()
        {
        }
    }

    private class ProviderSelection : StateBase
    {
        public ProviderSelection()
        {
        }
    }

    private class Redirecting : StateBase
    {
        public Redirecting()
        {
        }
    }

    private class KeyFileParameters : StateBase
    {
        public KeyFileParameters()
        {
        }
    }

    private class KeyFileWorking : StateBase
    {
        public KeyFileWorking()
        {
        }
    }

    private class RepositoryDetect : StateBase
    {
        public RepositoryDetect()
        {
        }
    }

    private class RepositorySelection : StateBase
    {
        public RepositorySelection()
        {
        }
    }

    /// <summary>
    /// Carries the repository location chosen in RepositorySelection into the request sent when
    /// this state is entered.
    /// </summary>
    private class RepositoryConnect : StateBase
    {
        public string Location { get; }

        public RepositoryConnect(string location)
        {
            Location = location;
        }
    }

    private class UserImport : StateBase
    {
        public UserImport()
        {
        }
    }

    private class SessionSetup : StateBase
    {
        public SessionSetup()
        {
        }
    }

    private class WorkspaceParameters : StateBase
    {
        public WorkspaceParameters()
        {
        }
    }

    private class InventoryMounting : StateBase
    {
        public InventoryMounting()
        {
        }
    }

    private class Failed : StateBase
    {
        public Failed()
        {
        }
    }

    #endregion
    #region Instance variables -----------------------------------------------

    /// <summary>
    /// Not readonly, because entering KeyFileParameters replaces it with a new Lazy each time; it
    /// stays null until then.
    /// </summary>
    Lazy<LoginModel> _keyfilelogin;
    readonly Lazy<RepositorySelectionModel> _repositoryselector;

    #endregion
    #region Instance properties ----------------------------------------------

    /// <summary>
    /// Yields null before the first KeyFileParameters entry, and otherwise builds the login model
    /// on first access.
    /// </summary>
    public LoginModel KeyFileLogin => _keyfilelogin?.Value;

    /// <summary>
    /// Filled only by a SessionStatusResult received in InventoryMounting; OnResultComplete moves
    /// to Final when it is set and to Failed when it is not.
    /// </summary>
    protected SessionStatusResult MountStatus { get; private set; }

    [NotifyProperty()]
    public partial AuthenticationProviderListing ProviderListing { get; set; }

    [NotifyProperty()]
    public partial AuthenticationProvider Provider { get; private set; }
    [NotifyProperty()]
    public partial bool SaveSettings { get; set; }

    /// <summary>
    /// Reads the application-wide session status model rather than anything this dialog received.
    /// </summary>
    public SessionStatusModel Status => ApplicationControl.Model.SessionStatus;

    /// <summary>
    /// Cleared on entering SessionSetup, so OnResultComplete can tell whether that request returned
    /// a status.
    /// </summary>
    protected SessionStatusResult SessionStatus { get; private set; }
    /// <summary>
    /// Rebuilt for each SessionSetup reply and limited to the ActiveUPN and DefaultRepositoryURI
    /// columns.
    /// </summary>
    public RecordViewModel SessionStatusView { get; private set; }

    public RepositorySelectionModel RepositorySelector => _repositoryselector.Value;

    [NotifyProperty()]
    public partial string UserName { get; private set; }

    #endregion
    #region Object overrides -------------------------------------------------

    /// <summary>
    /// The repository selector is created lazily on first use; settings are saved unless the user
    /// turns it off, and the "working" template shows until the first state is entered.
    /// </summary>
    public WelcomeModel() : base(null)
    {
        _repositoryselector = new Lazy<RepositorySelectionModel>(ValidateRepositorySelector);
        SaveSettings = true;
        Template = "working";
    }

    #endregion
    #region Instance methods -------------------------------------------------

    private void SetFailedState() => SetState(new Failed());

    /// <summary>
    /// Builds a new lazily created login model, so each visit to KeyFileParameters starts from a
    /// fresh form.
    /// </summary>
    private void InvalidateFileLogin()
    {
        _keyfilelogin = new Lazy<LoginModel>(ValidateFileLogin);
    }

    /// <summary>
    /// Opens the login model directly on the "pfx-open" option and listens to its state changes.
    /// </summary>
    LoginModel ValidateFileLogin()
    {
        var result = new LoginModel();
        result.OnSelectOption("pfx-open");
        result.StateChanged += OnLoginStateChanged;
        Trace("M4693-06: @ValidateFileLogin -> [" + result + "] ...");
        // Ties this dialog's CanEffectuate to the login form's, so the OK button follows whether
        // the key-file form can be submitted.
        BindingFactory.SetBinding(this, "CanEffectuate",
            BindingFactory.CreateBinding(result, "CanEffectuate"));
        return result;
    }

    /// <summary>
    /// The selector may pick a repository on its own and asks for advertised repositories.
    /// </summary>
    RepositorySelectionModel ValidateRepositorySelector()
    {
        var result = new RepositorySelectionModel();
        result.IsAutomaticSelectionEnabled = true;
        result.EnableAdvertisement = true;
        return result;
    }
    
    #region State support
    
    /// <summary>
    /// The OK button stays enabled only while CanEffectuate is true; Cancel is always offered.
    /// </summary>
    List<object> CreateActions()
    {
        var result = new List<Object>();

        var FinalButton = new ActionButtonControl() {
            Command = new DialogEffectuateUICommand(), Label = "OK" };
        BindingBase finalbinding = BindingFactory.CreateBinding(this, "CanEffectuate");
        BindingFactory.SetBinding(FinalButton, "IsEnabled", finalbinding);

        result.Add(FinalButton);
        result.Add(new ActionButtonControl() {
            Command = new DialogCancelUICommand(), Label = "Cancel" });
        return result;
    }

    /// <summary>
    /// Runs after the base class has recorded the new state, so State already refers to snew in the
    /// helpers called below.
    /// </summary>
    protected override void EnterState(StateBase snew)
    {
        base.EnterState(snew);
        if (snew is TryAutoLogin) {
            Template = "working";
            SendRequest(new ChatStatusCommand() { Action = "session-try-autologin" });
        }
        else if (snew is AuthServiceInquiry) {
            Template = "working";
            SendRequest(new ChatStatusCommand() { Action = "auth-service-listing" });
        }
        else if (snew is ProviderSelection) {
            Template = "identity-selection";
        }
        else if (snew is Redirecting) {
            Template = "working";
            // Provider was set by SelectProvider before it switched to this state, so its
            // RedirectURI is available here.
            Trace(true, "M4707-04: redirecting to " + Provider.RedirectURI);
            try { CS2JS.JavaScript.RTE.window.location.href = Provider.RedirectURI; }
            catch (Exception x) {
                Warning("E4707-06: ##### redirect failed: " + x);
                // The move to Failed is queued with a zero-delay timeout, so it runs after this
                // EnterState call has returned instead of nesting a second state change inside it.
                CS2JS.JavaScript.RTE.window.setTimeout(() => SetState(new Failed()), 0);
            }
        }
        else if (snew is KeyFileParameters) {
            // Always:
            InvalidateFileLogin();
            // Content must be set after InvalidateFileLogin, so the dialog shows the newly built
            // login form and not an older one.
            Content = KeyFileLogin;
            Template = "key-file-parameters";
        }
        else if (snew is KeyFileWorking) {
            // Always:
            KeyFileLogin.Effectuate();
        }
        else if (snew is RepositoryDetect) {
            // The request is sent before the template changes, and its reply completes through
            // OnResultComplete into RepositorySelection.
            OnRepositoryDetect();
            Template = "working";
        }
        else if (snew is RepositorySelection) {
            Template = "repository-selection";
            AcceptButton.IsEnabled = true;
        }
        else if (snew is RepositoryConnect rc) {
            // Sends a "repository-home" request for the location, and its completion leads on to
            // SessionSetup.
            OnRepositoryConnect(rc.Location);
            Template = "working";
        }
        else if (snew is UserImport) {
            Content = new UserCredentialImportModel();
            Template = "user-import";
        }
        else if (snew is SessionSetup) {
            Template = "working";
            // Cleared before the request, so an empty reply sends OnResultComplete back to
            // RepositorySelection.
            SessionStatus = null;
            SendRequest(CreateSessionStartCommand());
        }
        else if (snew is WorkspaceParameters) {
            Template = "workspace-parameters";
            AcceptButton.IsEnabled = true;
        }
        else if (snew is InventoryMounting) {
            Template = "working";
            SendRequest(CreateInventoryMountCommand());
        }
        else if (snew is Failed) {
            Template = "failed";
        }
    }

    /// <summary>
    /// Asks the service for the home of the given repository location.
    /// </summary>
    private void OnRepositoryConnect(string location)
    {
        SendRequest(new ChatStatusCommand() {
            Action = "repository-home",
            Repository = location });
    }

    /// <summary>
    /// Asks for the repository listing, with advertised repositories included.
    /// </summary>
    private void OnRepositoryDetect()
    {
        SendRequest(new ChatStatusCommand() {
            Action = "repository-listing",
            EnableAdvertisement = true
            });
    }

    /// <summary>
    /// Handles every login model this class has created, because older instances stay subscribed
    /// after InvalidateFileLogin replaces them.
    /// </summary>
    private void OnLoginStateChanged(object sender, EventArgs e)
    {
        Trace("@OnLoginStateChanged in [" + State + "] ...");
        // Checking the sender against the current KeyFileLogin ignores events from replaced login
        // models, and checking State ignores a final login that arrives after the dialog has moved
        // on.
        if (sender == KeyFileLogin && KeyFileLogin.IsFinal && State is KeyFileParameters) {
            // There is an ought-to-be conflict between Aborted and Completed, because both are
            //   signaled as FINAL. But in this case KeyFileLogin is a Lazy<> instantiated object,
            //   but this control will only visualize one State instance at a time.
            Trace("@OnLoginStateChanged successful " + KeyFileLogin.IsSuccessful + " ...");
            if (KeyFileLogin.IsSuccessful) {
                // Now continue with the workspace selection:
                string location = KeyFileLogin.StatusResult.RepositoryURI;
                if (location == null) {
                    Trace("M4662-22: repository not specified, select ...");
                    SetState(new RepositoryDetect());
                }
                else {
                    Trace("M4662-22: using repository " + location + " ...");
                    SetState(new SessionSetup());
                }
            }
            else {
                SetState(new ProviderSelection());
            }
        }
    }

    #endregion
    #region UIControl overrides ('state')

    /// <summary>
    /// Starts the state machine only while the model is still Initial, so attaching the control
    /// again does not restart the sign-in.
    /// </summary>
    protected override void OnControlAttached()
    {
        base.OnControlAttached();
        if (State is Initial) {
            SetState(new TryAutoLogin());
        }
    }

    protected override void OnPropertyChanged(string name)
    {
        base.OnPropertyChanged(name);
        if (name == "CanEffectuate") {
        }
        if (name == "Template") {
            Trace("Template := " + Template + " ...");
        }
    }

    protected override void OnResultReceived(object result)
    {
        var handled = false;
        Trace("M4662-21: @OnResultReceived in state [" + State + "] result [" + result + "] ...");
        // In TryAutoLogin every result counts as handled, but only a status with an ActiveUPN is
        // kept, so an anonymous status leaves SessionStatus unchanged.
        if (State is TryAutoLogin) {
            Trace("M4662-21: session status for auto-login:\n" + CS2JS.JavaScript.Utility.ToJSON(result));
            var status = result as SessionStatusResult;
            if (status != null && status.ActiveUPN != null) {
                SessionStatus = status;
            }
            handled = true;
        }
        else if (State is AuthServiceInquiry) {
            var status = result as AuthenticationProviderListing;
            if (status != null) {
                ProviderListing = status;
                handled = true;
            }
        }
        else if (State is SessionSetup) {
            // The record view is built from the same status object that is kept in SessionStatus.
            var status = result as SessionStatusResult;
            if (status != null) {
                SessionStatus = status;
                SessionStatusView = new RecordViewModel(status);
                SessionStatusView.ColumnFilter.Add("ActiveUPN");
                SessionStatusView.ColumnFilter.Add("DefaultRepositoryURI");
                handled = true;
            }
        }
        else if (State is InventoryMounting) {
            var status = result as SessionStatusResult;
            if (status != null) {
                MountStatus = status;
                handled = true;
            }
        }
        // Only results that no state branch claimed are passed to the base class.
        if (!handled) {
            base.OnResultReceived(result);
        }
    }

    /// <summary>
    /// Each branch uses the value OnResultReceived stored for the request that just finished, then
    /// calls the base class after the new state is set.
    /// </summary>
    protected override void OnResultComplete()
    {
        // Example: an auto-login status with an ActiveUPN and CanInventoryBeMounted goes straight
        // to InventoryMounting, one without CanInventoryBeMounted goes to RepositorySelection, and
        // no user leads to the provider list.
        if (State is TryAutoLogin) {
            if (SessionStatus != null && SessionStatus.ActiveUPN != null) {
                if (SessionStatus.CanInventoryBeMounted) {
                    SetState(new InventoryMounting());
                }
                else {
                    SetState(new RepositorySelection());
                }
            }
            else {
                SetState(new AuthServiceInquiry());
            }
        }
        else if (State is AuthServiceInquiry) {
            SetState(new ProviderSelection());
        }
        else if (State is SessionSetup) {
            if (SessionStatus != null) {
                SetState(new WorkspaceParameters());
            }
            else {
                SetState(new RepositorySelection());
            }
        }
        else if (State is InventoryMounting) {
            if (MountStatus != null) {
                SetState(new Final());
            } else {
                SetState(new Failed());
            }
        }
        else if (State is RepositoryDetect) {
            SetState(new RepositorySelection());
        }
        else if (State is RepositoryConnect) {
            // Now continue with the workspace selection/connection:
            SetState(new SessionSetup());
        }
        base.OnResultComplete();
    }

    /// <summary>
    /// The OK button reaches this method; the result tells the caller whether the current state
    /// handled it.
    /// </summary>
    protected override bool OnEffectuate()
    {
        bool result;
        if (State is KeyFileParameters) {
            result = KeyFileLogin.Effectuate();
        }
        else if (State is RepositorySelection) {
            Trace("M4444-05: repository selection: " + RepositorySelector.Selection);
            // A selection that is not a RepositoryStatusModel leaves the state unchanged but still
            // reports the action as handled.
            var selection = RepositorySelector.Selection as RepositoryStatusModel;
            if (selection != null) {
                SetState(new RepositoryConnect(selection.Location));
            }
            // Otherwise wait ...
            result = true;
        }
        else if (State is WorkspaceParameters) {
            SetState(new InventoryMounting());
            result = true;
        }
        else {
            result = base.OnEffectuate();
        }
        return result;
    }

    /// <summary>
    /// Only a credential import finishing in UserImport is handled here; any other completion keeps
    /// the base class's result.
    /// </summary>
    protected override bool OnContentModelCompleted(InteractiveStatefulModel content)
    {
        var result = base.OnContentModelCompleted(content);
        var importer = content as UserCredentialImportModel;
        if (importer != null && State is UserImport) {
            // The imported UPN is later used by CreateSessionStartCommand when the key-file login
            // has no user name.
            UserName = importer.Credential.UPN;
            SetState(new RepositorySelection());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Enters the key-file path without setting Provider.
    /// </summary>
    public void UseIdentityFile()
    {
        if (State is ProviderSelection) {
            SetState(new KeyFileParameters());
        }
    }

    public void UseDigid()
    {
        if (State is ProviderSelection) {
        }
    }

    /// <summary>
    /// Provider is assigned before the switch, because the Redirecting state reads it on entry.
    /// </summary>
    public bool SelectProvider(AuthenticationProvider provider)
    {
        // Returns TRUE if the selection was handled.
        var result = false;
        if (State is ProviderSelection) {
            Provider = provider;
            result = true;
            switch (Provider.Method) {
                case "pfx":
                    SetState(new KeyFileParameters());
                    break;
                case "redirect":
                    SetState(new Redirecting());
                    break;
                case "user-import":
                    SetState(new UserImport());
                    break;
                default:
                    // An unknown method puts an error on the dialog and ends in Failed, yet still
                    // returns true because the selection was handled.
                    Error = new UIErrorInfo(
                        "E4477-07: authentication provider " + Provider.Method + " not supported.");
                    SetState(new Failed());
                    break;
            }
        }
        else {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Any cancel that is not handled restarts the whole flow at TryAutoLogin.
    /// </summary>
    protected override bool OnCancel()
    {
        var result = false;
        if (State is KeyFileParameters) {
            result = KeyFileLogin.Cancel();
        }
        else if (State is RepositorySelection) {
            // Going back from repository selection re-enters KeyFileParameters, which builds a new
            // login form.
            SetState(new KeyFileParameters());
            result = true;
        }
        else if (Content is InteractiveModel control) {
            result = control.Cancel();
        }
        if (!result) {
            SetState(new TryAutoLogin());
        }
        return result;
    }

    /// <summary>
    /// Works only in Failed, where it restarts at the provider listing and skips auto-login.
    /// </summary>
    public bool Accept()
    {
        var result = false;
        if (State is Failed) {
            SetState(new AuthServiceInquiry());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Falls back to provider selection when the shared session status has no owner.
    /// </summary>
    private void ReflectStatus()
    {
        if (Status.Owner == null) {
            SetState(new ProviderSelection());
        }
        else {
            Warning("TODO: ReflectStatus");
        }
    }

    private object CreateInventoryMountCommand()
    {
        var result = new ChatStatusCommand();
        result.Action = "inventory-mount";
        return result;
    }

    /// <summary>
    /// The user name comes from the key-file login's status when one exists, otherwise from
    /// UserName set by a credential import.
    /// </summary>
    private object CreateSessionStartCommand()
    {
        var result = new ChatStatusCommand();
        result.Action = "session-login";
        result.UserName = KeyFileLogin?.StatusResult?.UserName ?? UserName;
        result.SaveSettings = SaveSettings;
        // Reading RepositorySelector creates the selector if needed; the repository is added only
        // when the selection is a RepositoryConnectionStatus.
        if (RepositorySelector.Selection is RepositoryConnectionStatus status) {
            result.Repository = status.Location;
        }
        return result;
    }

    #endregion
    #endregion
}
}
