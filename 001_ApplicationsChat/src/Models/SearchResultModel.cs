/*
 * Runs one search and shows its outcome. A non-empty SearchText set while in Initial enters
 * Searching, which clears Error and Result and sends a SearchCommand. SearchResultCollection
 * results are stored in Result. On completion, Searching resolves to Failed, NotFound or Found.
 * Entering any of these switches the template to "show" and sends a
 * ChatSearchCompleteUINotification from the document body, which SearchArgumentModel waits for.
 * Clearing SearchText returns the model to Initial.
 */
using CS2JS.JavaScript;
using QUASADEX.UI.Models.Abstract;
using DORSANIA;

using Applications.Chat.Data;
using Applications.Chat.Commands;
using QUASADEX.UI;

namespace Applications.Chat.Models
{
    internal partial class SearchResultModel : InteractiveStatefulModel
    {
        [CS2JS.Attributes.NotifyProperty]
        public partial string SearchText { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial SearchResultCollection Result { get; private set; }

        #region constructors

        public SearchResultModel()
        {
            Template = "working";
        }

        #endregion

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // The search text travels in the state object, so the request uses the value captured
            // on entry.
            if (snew is Searching searching)
            {
                Error  = null;
                Result = null;
                SendSearchRequest(searching.SearchText);
            }
            else if (snew is Completed)
            {
                Template = "show";

                CommandManager.SendNotification(CS2JS.JavaScript.RTE.document.body, new ChatSearchCompleteUINotification(), this);
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(SearchText):
                    if (!SearchText.IsEmptyString())
                    {
                        // A new non-empty text outside Initial does not restart the search. The
                        // text must first be cleared to return to Initial.
                        if (State is Initial)
                            SetState(new Searching(SearchText));
                    }

                    else
                    {
                        if (!(State is Initial))
                            SetState(new Initial());
                    }

                    break;
            }
        }

        protected override void OnResultReceived(object result)
        {
            SearchResultCollection collection;

            if ((collection = result as SearchResultCollection) != null)
                Result = collection;
            else
                base.OnResultReceived(result);
        }

        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (State is Searching)
            {
                // An error reported by the request takes precedence. Next, a missing collection or
                // Results list becomes an error. Finally, an empty list gives NotFound. Example:
                // no Error and Results holding 0 entries enters NotFound.
                if (Error != null)
                    SetState(new Failed());
                else if (Result == null || Result.Results == null)
                {
                    Error = new UIErrorInfo("E4384-16: no search result received.");
                    SetState(new Failed());
                }
                else if (Result.Results.Count == 0)
                    SetState(new NotFound());
                else
                    SetState(new Found());
            }
        }

        private void SendSearchRequest(string searchText)
        {
            SendRequest(new SearchCommand() { SearchText = searchText });
        }

        #region private classes

        /// <summary>
        /// The three outcomes share this base, so a single type check in EnterState covers all of
        /// them.
        /// </summary>
        private abstract class Completed :  StateBase
        {
        }

        private class Searching : StateBase
        {
            public string SearchText; 

            public Searching(string argument) => this.SearchText = argument;
        }

        private class Found : Completed
        {
        }

        private class NotFound : Completed
        {
        }

        private class Failed : Completed
        {
        }

        #endregion
    }
}
