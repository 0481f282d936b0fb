/*
 * Fetches information about a URI from the server and exposes it for display, with the image link
 * routed through an image cache path. Once a control is attached while the model is Initial and
 * URI is set, the model enters Inquiry. It then shows the working template and sends a uri-info
 * status command. At request completion, the UriInfoResult captured during Inquiry decides the
 * outcome: Ready with the show template, or Failed with the failed template and an error. Each
 * assignment of Result recomputes ImageURI.
 */
using Applications.Chat.Data;
using QUASADEX.UI;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using System;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat.Models
{
    internal partial class UriInfoModel : InteractiveStatefulModel
    {
        public UriInfoModel()
        {
            Verbose = true;

            Content = "R4626-17:TODO:UriInfo";
            // The working template stays through Inquiry until Ready or Failed replaces it.
            Template = "working";
            Trace("constructed.");
        }

        /// <summary>
        /// The kind of content type - case sensitive string, i.e. "URI" or "datetime"
        /// </summary>
        public Object Content
        {
            get;
            set;
        }


        [NotifyProperty]
        public partial UriInfoResult Result
        {
            get;
            private set;
        }


        /// <summary>
        /// Full URI of the bound object
        /// </summary>
        public String URI
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial String ImageURI
        {
            get;
            private set;
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Inquiry)
            {
                Template = "working";
                SendRequest(new ChatStatusCommand
                {
                    Action = "uri-info",
                    URI = URI
                });
                return;
            }

            if (snew is Ready)
            {
                Template = "show";
                return;
            }

            if (snew is Failed)
            {
                Template = "failed";
                return;
            }
        }

        /// <summary>
        /// Pipeline control (i.e. visual component) was attached to view-model
        /// </summary>
        protected override void OnControlAttached()
        {
            Trace("@OnControlAttached ...");

            base.OnControlAttached();

            // after construction is complete -  
            // it is safe to start working
            this.TryStartInquiry();
        }

        protected override void OnResultReceived(Object result)
        {
            UriInfoResult uriInfoResult = result as UriInfoResult;
            // Results of other types, or results arriving outside Inquiry, are left to the base
            // handling.
            if ((uriInfoResult != null) && (State is Inquiry))
            {
                this.Result = uriInfoResult;
                return;
            }

            base.OnResultReceived(result);
        }


        protected override void OnResultComplete()
        {
            if (State is Inquiry)
            {
                // An inquiry that completes without a captured UriInfoResult counts as a failure.
                if (Result != null)
                {
                    SetState(new Ready());
                }
                else
                {
                    // Keeps an error that earlier handling already set, and supplies a default
                    // error only when none exists.
                    Error = Error ?? new UIErrorInfo("E4626-18: result was not received.");
                    SetState(new Failed());
                }
            }

            base.OnResultComplete();
        }


        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            if (name == nameof(Result))
            {
                UriInfoResult infoResult = this.Result;
                // For example, an image address of "a b/c.png" becomes
                // "/__imagecache?uri=a%20b%2Fc.png". A missing result or a missing image clears
                // ImageURI.
                if (infoResult != null && infoResult.ImageURI != null)
                {
                    this.ImageURI = "/__imagecache?uri=" + JavaScript.Utility.EncodeURIComponent(infoResult.ImageURI);
                }
                else
                {
                    this.ImageURI = null;
                }

                return;
            }

        }


        /// <summary>
        /// Starts at most one inquiry, because it acts only in Initial. It also requires URI, which
        /// has no change notification. URI must therefore be assigned before the control is
        /// attached, since attaching is what calls this method.
        /// </summary>
        private void TryStartInquiry()
        {
            if (State is Initial
                && (URI != null))
            {
                SetState(new Inquiry());
            }
        }

        private sealed class Inquiry : StateBase { }

        private sealed class Ready : StateBase { }

        /// <summary>
        /// Error occured and the object cannot be inspected
        /// </summary>
        private sealed class Failed : StateBase { }
    }
}
