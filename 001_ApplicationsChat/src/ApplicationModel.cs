/*
 * Top-level model that decides what the chat UI shows through a state machine: from Initial it
 * moves to Welcoming, DigidInstall or Ready, and on logout to Closing, then Final. Content is the
 * single displayed object; EnterState sets it for each state, and navigation calls replace it. A
 * digid flow arriving in the query string is stored in sessionStorage and the page reloaded
 * without the query, so the next load reads the parameters back into Flow. The model also handles
 * "action:" links, turning each click into a routed command built from a type name.
 */
using System;
using System.Windows;

using CS2JS;

using DORSANIA;
using DORSANIA.Interfaces;
using DORSANIA.Commands;

using QUASADEX.Commands.Database;

using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;



using Applications.Chat.Data;
using Applications.Chat.Data.DIGID;

using Applications.Chat.Controls;
using Applications.Chat.Models;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using Common;
using CS2JS.Attributes;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat
{
    partial class ApplicationModel
        : InteractiveStatefulModel,
        ILinkTransformHandler
    {
        #region state

        /// <summary>
        /// Marker states carry no data; only their type is tested in EnterState and the handlers.
        /// </summary>
        class Welcoming : StateBase { }

        class DigidInstall : StateBase { }

        class Ready : StateBase { }

        class Closing : StateBase { }

        /// <summary>
        /// A ProgressControl while loading or closing, the welcome or install model, or whatever
        /// navigation supplies; each change clears Error through OnPropertyChanged.
        /// </summary>
        [NotifyProperty]
        public partial Object Content { get; set; }

        readonly Lazy<WelcomeModel> _welcome;

        /// <summary>
        /// Not readonly so InvalidateInstallModel can swap in a fresh Lazy; SwitchToLogin checks
        /// IsValueCreated to tell whether the install screen was ever built.
        /// </summary>
        Lazy<DigidInstallModel> _install;

        public DigidInstallModel InstallModel
        {
            get { return _install.Value; }
        }

        /// <summary>
        /// Set only in OnControlAttached from sessionStorage; null means no digid flow is in
        /// progress.
        /// </summary>
        public DigidFlowParameters Flow { get; private set; }

        public NavigationManager Navigation { get; private set; }

        public SearchArgumentModel SearchArgument { get; private set; }

        public SessionStatusModel SessionStatus { get; private set; }

        public SettingsManager Settings { get; private set; }

        protected WelcomeModel Welcome
        {
            get { return _welcome.Value; }
        }

        #endregion

        [NotifyProperty]
        public partial String DebugText { get; private set; }

        /// <summary>
        /// Welcome and install factories are in place before the StateChanged handler is hooked,
        /// since that handler can enter states that read them.
        /// </summary>
        public ApplicationModel()
        {
            this.Content = new ProgressControl();
            this.SearchArgument = new SearchArgumentModel();
            this.SessionStatus = new SessionStatusModel();
            this.Navigation = new NavigationManager(this);
            this.Settings = new SettingsManager(this);

            this._welcome = new Lazy<WelcomeModel>(CreateWelcomeModel);

            this.InvalidateInstallModel();

            this.SessionStatus.StateChanged += OnSessionStatusChanged;
            RegisterSchemeHandlers();

            this.Trace(true, "M4707-05: ***** CHAT application 1.0.4814.6 *****");
        }

        bool ShowNavigation { get { return this.Verbose; } }

        void InvalidateInstallModel()
        {
            this._install = new Lazy<DigidInstallModel>(ValidateInstallModel);
        }

        /// <summary>
        /// Runs on first access to InstallModel and reads Flow then, so the model only gets flow
        /// parameters if OnControlAttached set Flow before that access.
        /// </summary>
        DigidInstallModel ValidateInstallModel()
        {
            DigidInstallModel rv = new DigidInstallModel(this.Flow);            

            return rv;
        }

        /// <summary>
        /// After the base runs, Ready removes stored flow parameters so a later reload does not
        /// resume the flow, then navigates and refreshes status. Closing shows progress and sends a
        /// logout request, whose reply is handled in OnResultReceived and OnResultComplete.
        /// </summary>
        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Welcoming)
            {
                this.Content = this.Welcome;
            }
            else if (snew is DigidInstall)
            {
                this.Content = this.InstallModel;
            }
            else if (snew is Ready)
            {
                ClearFlowParameters();

                this.NavigateToWorkspace();   
                SessionStatus.Refresh();
            }
            else if (snew is Closing)
            {
                this.Content = new ProgressControl();
                SendRequest(new ChatStatusCommand() { Action = "session-logout" });
            }
        }

        /// <summary>
        /// Acts only while still Initial, so only the first ready status picks the screen.
        /// Authenticated with inventory goes to Ready, a captured flow to DigidInstall, and
        /// otherwise to Welcoming.
        /// </summary>
        void OnSessionStatusChanged(Object sender, EventArgs e)
        {
            if (SessionStatus.IsReady
                && this.State is Initial)
            {
                if (SessionStatus.IsAuthenticated 
                    && SessionStatus.Result.IsInventoryAvailable)
                {
                    this.SetState(new Ready());
                }
                else if (this.Flow != null)
                {
                    this.SetState(new DigidInstall());
                }
                else if (this.Flow == null)
                {
                    this.SetState(new Welcoming());
                }
                else
                {
                    this.Warning("W4811-08: flow [" + this.Flow + "] was not supported, clearing.");
                    ClearFlowParameters();
                    this.SetState(new Welcoming());
                }
            }
        }

        /// <summary>
        /// Removes the key written by CaptureDigidFlow; Flow keeps its value.
        /// </summary>
        public void ClearFlowParameters()
        {
            JavaScript.RTE.sessionStorage.removeItem("FlowParameters");
        }

        void RegisterSchemeHandlers()
        {
            LinkActionManager.RegisterSchemeHandler("action", this);
        }

        /// <summary>
        /// For "action:TypeName" the text after the 7-character prefix is resolved with
        /// Utility.FindType, and each click creates a new instance with its parameterless
        /// constructor and routes it from the anchor. Every action: link returns true, even when
        /// resolution throws; the anchor then gets a class and tooltip instead of a click handler.
        /// Other hrefs return false.
        /// </summary>
        bool ILinkTransformHandler.DecorateAnchor(JavaScript.HTML.Element e, string href)
        {
            bool rs = false;

            if (href.StartsWith("action:"))
            {
                var type = href.Substring(7);

                try
                {
                    Type actiontype = Utility.FindType(type);

                    e.addEventListener("click"
                        , () =>
                    {
                        CommandManager.SendRoutedCommand(e
                            , Activator.CreateInstance(actiontype));

                    });
                }
                catch (Exception X)
                {
                    this.Warning("W4588-15: action type [" + type + "] was not resolved.");
                    e.SetClassName("LinkActionUndefined");
                    e.setAttribute("title", "R4588-13: link action [" + type + "] type not found: " + X);
                }

                rs = true;
            }

            return rs;
        }

        /// <summary>
        /// Built lazily on first access to Welcome; the subscription links the welcome model's
        /// completion to the switch to Ready.
        /// </summary>
        WelcomeModel CreateWelcomeModel()
        {
            WelcomeModel rv = new WelcomeModel();
            rv.StateChanged += OnWelcomeStateChanged;

            return rv;
        }

        /// <summary>
        /// Only the welcome model reaching its final state while in Welcoming moves on to Ready.
        /// </summary>
        void OnWelcomeStateChanged(Object sender, EventArgs e)
        {
            if (sender == this.Welcome && this.Welcome.IsFinal && this.State is Welcoming)
            {
                this.SetState(new Ready());
            }
        }

        /// <summary>
        /// Flow is set before base.OnControlAttached runs. With flow=digid the parameters are
        /// stored and the page reloads, and ds skips reading storage in this pass; otherwise any
        /// stored parameters become Flow.
        /// </summary>
        protected override void OnControlAttached()
        {
            var qp = RTE.window.location.search;
            bool ds = false;

            if (qp != null)
            {
                String flow = Utility.GetQueryStringParameter(qp, "flow");

                if (!Utility.IsEmptyString(flow))
                {
                    // Only "digid" is recognized; any other value falls through to the
                    // sessionStorage check.
                    switch (flow)
                    {
                        case "digid":
                            CaptureDigidFlow(qp);
                            ds = true;
                            break;
                    }
                }
            }

            if (!ds)
            {
                var fp = Utility.DeserializeJSON(
                    RTE.sessionStorage.getItem("FlowParameters")) 
                    
                    as DigidFlowParameters;

                if (fp != null)
                {
                    this.Trace(true, "R4811-07: flow parameters captured:\n"
                        + Utility.ToJSON(fp));

                    this.Flow = fp;
                }
            }

            base.OnControlAttached();
        }

        /// <summary>
        /// Stores UserName and ServiceURI in sessionStorage, then assigns the URL without its query
        /// string to location.href, which reloads the page; on that load the missing flow parameter
        /// makes OnControlAttached read the stored values.
        /// </summary>
        void CaptureDigidFlow(String qs)
        {
            var url = RTE.window.location.href;

            var dfp = new DigidFlowParameters();

            dfp.UserName = CS2JS.JavaScript.Utility.GetQueryStringParameter(qs, "UserName");
            dfp.ServiceURI = CS2JS.JavaScript.Utility.GetQueryStringParameter(qs, "ServiceURI");

            RTE.sessionStorage.setItem("FlowParameters", Utility.SerializeJSON(
                dfp));

            url = CS2JS.JavaScript.Utility.GetURIWithNoQS(url);

            this.Trace(true, "R4811-07: digid flow parameters captured, reload ...");

            CS2JS.JavaScript.RTE.window.location.href = url;
        }

        /// <summary>
        /// While Closing, a SessionStatusResult (the logout reply) is kept from the base; any other
        /// result, or any result in another state, goes to the base.
        /// </summary>
        protected override void OnResultReceived(object result)
        {
            bool cr = false;

            if (this.State is Closing)
            {
                var dr = result as SessionStatusResult;

                if (dr != null)
                {
                    cr = true;
                }
            }

            if (!cr)
            {
                base.OnResultReceived(result);
            }
        }

        /// <summary>
        /// Completion of the logout request while Closing ends the model in Final.
        /// </summary>
        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (this.State is Closing)
            {
                this.SetState(new Final());
            }
        }

        /// <summary>
        /// Each Content change clears Error, so an error from one screen does not stay on the next.
        /// </summary>
        protected override void OnPropertyChanged(String name)
        {
            base.OnPropertyChanged(name);

            if (name == "Content")
            {
                this.Trace(ShowNavigation, "M4691-06: Content := [" + this.Content + "]");
                this.Error = null;
            }
        }

        #region IApplicationModel

        /// <summary>
        /// Called by NavigationManager for document navigation; always reports success.
        /// </summary>
        public bool NavigateToURI(String documentURI)
        {
            this.Trace(ShowNavigation, "M4554-13: @NavigateToURI " + documentURI + " ...");

            this.Content = new WorkspaceItemModel() { URI = documentURI };

            return true;
        }

        public bool NavigateToModel(Object model)
        {
            this.Trace(ShowNavigation, "M4702-06: @NavigateToModel [" + model + "] ...");

            this.Content = model;

            return true;
        }

        #endregion

        #region ILoginHelper

        /// <summary>
        /// Accepted only from Ready; the return value tells the caller whether Closing was entered.
        /// </summary>
        public bool Logout()
        {
            bool rs = false;

            if (this.State is Ready)
            {
                this.SetState(new Closing());

                rs = true;
            }

            return rs;
        }

        /// <summary>
        /// Accepted only during DigidInstall; Content is cleared before Ready navigates, and the
        /// attached control is invalidated so it redraws.
        /// </summary>
        public bool LoginCompleted()
        {
            bool rs = false;

            if (this.State is DigidInstall)
            {
                this.Content = null;
                this.SetState(new Ready());

                this.AttachedControl.Invalidate();

                rs = true;
            }

            return rs;
        }

        /// <summary>
        /// Goes back to the install screen if its model was ever created, else to the welcome
        /// screen; always returns false.
        /// </summary>
        public bool SwitchToLogin()
        {
            this.Trace(ShowNavigation, "W4702-05: switch to welcome-screen ...");
            
            if (this._install.IsValueCreated)
            {
                this.SetState(new DigidInstall());
            }
            else
            {
                this.SetState(new Welcoming());
            }

            return false;
        }

        #endregion

        #region commands

        public void Refresh()
        {
            this.Trace(true, "R4444-12: TODO: refresh [" + this.Content + "]");
        }

        /// <summary>
        /// Each record is sent as a notification from the attached control's parent; nothing is
        /// sent when no control is attached or it has no parent.
        /// </summary>
        public void DispatchNotifications(ChangeNotificationCollection notifications)
        {
            Control ac = this.AttachedControl;

            if (ac != null && ac.Parent != null)
            {
                this.Trace(true, "M4559-04: dispatch " + notifications.Records.Count
                    + " record(s) to [" + ac + "] ...");

                foreach (var rec in notifications.Records)
                {
                    CommandManager.SendNotification(ac.Parent, rec);
                }
            }
        }

        #endregion

        #region helper

        /// <summary>
        /// When the active user differs from the stored CurrentUser, the navigation history is
        /// cleared so the new user does not land on the previous user's last page. Then the last
        /// location is restored, or "/" is opened through a routed command.
        /// </summary>
        void NavigateToWorkspace()
        {
            var scm = this.SessionStatus;

            if (scm != null && scm.Result != null)
            {
                this.Trace("M4828-13: @NavigateToWorkspace " + scm.Result.ActiveUPN + " ...");

                var currusr = this.Settings.ReadString("CurrentUser");

                if (currusr != scm.Result.ActiveUPN)
                {
                    this.Navigation.ClearLastNavigated();

                    this.Trace(true, "M4828-13: user changes: "
                        + currusr + " -> " + scm.Result.ActiveUPN + " ...");
                }

                this.Settings.WriteString("CurrentUser", scm.Result.ActiveUPN);
            }
            
            if (!this.Navigation.TryNavigateToLastNavigated())
            {
                CommandManager.SendRoutedCommand(
                    this.AttachedControl.Parent, new NavigateToDocumentUICommand()
                    {
                        DocumentURI = "/"
                    });
            }
        }

        #endregion

    }
}
