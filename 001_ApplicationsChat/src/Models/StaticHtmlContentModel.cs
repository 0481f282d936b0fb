/*
 * Loads a static HTML document for a logical path in two steps. Attaching a control in Initial
 * with a non-null URI enters Metadata, which sends a ChatReadCommand carrying the rendering
 * template. The ChatReadResult returned during Metadata becomes Result, which builds the header
 * model and reference list, and an HTML read is sent. The HTML read goes through HtmlCall on the
 * model's connector instead of SendRequest, and its text is stored in Content. When the metadata
 * request completes, Result decides between ContentLoading, whose entry also sends the HTML read,
 * and Failed.
 */
using QUASADEX.UI;
using QUASADEX.UI.IO;
using QUASADEX.UI.Models.Abstract;

using DORLERIA.Publications.Data;

using Applications.Chat.Data;
using Applications.Chat.UI;

namespace Applications.Chat.Models
{
    internal partial class StaticHtmlContentModel : InteractiveStatefulModel
    {
        [CS2JS.Attributes.NotifyProperty]
        public partial string URI { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial string Content { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial System.Collections.Generic.List<object> References { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial ChatReadResult Result { get; private set; }

        /// <summary>
        /// This is read only when the metadata request is built, so it must be set before a control
        /// is attached.
        /// </summary>
        public string RenderingTemplate { get; set; }

        #region constructors

        public StaticHtmlContentModel(string uri)
        {
            // URI has a private setter, so the path is fixed at construction.
            URI           = uri;
        }

        #endregion

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Metadata)
                SendDataRequest();
            else if (snew is ContentLoading)
                SendContentRequest();
        }

        protected override void OnControlAttached()
        {
            // With a null URI the model stays in Initial and sends no request.
            if ((State is Initial) && (URI != null))
                SetState(new Metadata());
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            if (name == nameof(Result))
                ApplyResult();
        }

        protected override void OnResultReceived(object result)
        {
            ChatReadResult readResult;

            // Only a ChatReadResult that arrives in Metadata is taken. Other result types, or
            // results in other states, go to the base handler.
            if ((readResult = result as ChatReadResult) != null && State is Metadata)
            {
                Result = readResult;
                SendContentRequest();
            }
            else
                base.OnResultReceived(result);
        }

        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (State is Metadata)
            {
                // With no metadata result, the model goes to Failed and no HTML is requested.
                if (Result != null)
                    SetState(new ContentLoading());
                else
                    SetState(new Failed());
            }
        }

        /// <summary>
        /// Runs on each Result change. Result is only ever assigned a non-null ChatReadResult, so
        /// the reads of Result here see a value.
        /// </summary>
        private void ApplyResult()
        {
            object                                                          o;
            ChatItemHeaderModel                                             model;
            System.Collections.Generic.List<object>                         references;

            references                                                      = new System.Collections.Generic.List<object>();

            model                                                           = new ChatItemHeaderModel();
            model.Result                                                    = Result;

            // A null References list yields an empty list, not null. References for which the
            // converter returns null are dropped.
            if (Result.References != null)
            {
                foreach (PublicationReference reference in Result.References)
                {
                    // Each reference is resolved against the result's BaseURI.
                    if ((o = PublicationReferenceConverter.GetReferenceModel(Result.BaseURI, reference)) != null)
                        references.Add(o);
                }
            }

            Header                                                          = model;
            References                                                      = references;
        }

        private void SendDataRequest()
        {
            ChatReadCommand                                                 request;

            request                                                         = new ChatReadCommand();
            // The rendering template is sent only with the metadata request. The content request
            // leaves it out and asks for the "HTML" format instead.
            request.RenderingTemplate                                       = RenderingTemplate;
            request.LogicalPath                                             = URI;

            SendRequest(request);
        }

        private void SendContentRequest()
        {
            ChatReadCommand                                                 request;

            request                                                         = new ChatReadCommand();

            request.LogicalPath                                             = URI;
            request.Format                                                  = "HTML";

            // The reply arrives as a plain string and is handed to OnContentReceive, bypassing
            // OnResultReceived.
            new HtmlCall(this.GetConnector()).InvokeBare(request, OnContentReceive);
        }

        private void OnContentReceive(string htmltext)
        {
            Content = htmltext;
        }

        #region private classes

        private class Metadata : StateBase
        {
        }

        private class ContentLoading : StateBase
        {
        }

        private class Failed : StateBase
        {
        }

        #endregion
    }
}
