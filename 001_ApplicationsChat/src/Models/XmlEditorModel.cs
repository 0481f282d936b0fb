/*
 * Fetches a text document from URI and exposes it as Content for editing. Attaching a control
 * while still initial enters Loading, which starts an asynchronous GET. The response handler moves
 * to Ready with the body on status 200, and otherwise to Failed with an error that includes the
 * status. Templates follow the state: "working" until the response, then "ready" or "failed".
 */
using CS2JS.JavaScript;
using QUASADEX.UI;
using QUASADEX.UI.Models;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using CS2JS.DotNet;
using DORSANIA;
using DORSANIA.Controls;
using QUASADEX.UI.Models.Abstract;
using DORSANIA.Model;
using Applications.Chat.Controls;
using DORSANIA.Commands;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;
namespace Applications.Chat.Models
{
    internal partial class XmlEditorModel : InteractiveStatefulModel
    {
        private class Loading : StateBase
        {
        }

        private class Ready : StateBase
        {
        }

        private class Failed : StateBase
        {
        }


        [NotifyProperty()]
        public partial string URI
        {
            get;
            set;
        }

        [NotifyProperty()]
        public partial string Content
        {
            get;
            set;
        }

        public bool IsReady
        {
            get
            {
                return State is XmlEditorModel.Ready;
            }
        }
        public XmlEditorModel()
        {
            Template = "working";
        }
        protected override void EnterState(QUASADEX.UI.Models.Abstract.InteractiveStatefulModel.StateBase snew)
        {
            base.EnterState(snew);
            if (snew is Loading)
            {
                Start();
            }
            else if (snew is Ready)
            {
                Template = "ready";
            }
            else if (snew is Failed)
            {
                Template = "failed";
            }
        }
        protected override void OnControlAttached()
        {
            base.OnControlAttached();
            if (State is Initial)
            {
                SetState(new Loading());
            }
        }
        void Start()
        {
            var request = Utility.CreateXMLHttpRequest();
            // The listener is attached before open and send so no ready-state change is missed; it
            // fires several times per request.
            request.addEventListener("readystatechange", () => this.OnCallStateChanged(request));
            // URI must be set before loading starts, since it is read only here.
            request.open("GET", URI, true);
            request.send(null);
        }
        void OnCallStateChanged(XMLHttpRequest request)
        {
            Trace("result " + request.readyState + ", " + request.status);
            // Intermediate ready states are only traced; the final one alone decides the outcome.
            if (request.readyState == XMLHttpReadyState.DONE)
            {
                // Only exactly 200 counts as success; other codes, such as 204 or the 0 reported
                // for a network failure, lead to Failed.
                if (request.status == 200)
                {
                    Content = request.responseText;
                    SetState(new Ready());
                }
                else
                {
                    Error = new UIErrorInfo("E2403-12: file download failed (" + request.status + ").");
                    SetState(new Failed());
                }
            }
        }
    }
}
