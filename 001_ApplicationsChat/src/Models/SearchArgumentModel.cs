/*
 * Holds the text of a search box and starts a search from it. Effectuating with non-empty text in
 * Initial asks the attached SearchArgumentControl to navigate to the search result and enters
 * Searching. Searching clears Error and disables the input. A ChatSearchCompleteUINotification
 * received while Searching returns the model to Initial, and entering any state other than
 * Searching re-enables the input.
 */
using CS2JS.JavaScript;
using QUASADEX.UI.Models.Abstract;
using DORSANIA;
using DORSANIA.Interfaces;
using Applications.Chat.Data;
using Applications.Chat.Controls;
using Applications.Chat.Commands;

namespace Applications.Chat.Models
{
    internal partial class SearchArgumentModel : InteractiveStatefulModel, INotificationReceiver
    {
        [CS2JS.Attributes.NotifyProperty]
        public partial string SearchText { get; set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial bool IsEnabled { get; set; }

        public bool IsSearching { get => State is Searching; }

        #region constructors

        public SearchArgumentModel()
        {
            IsEnabled     = true;
        }

        #endregion

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Searching)
            {
                Error = null;
                // Disabling the model while Searching blocks further input until the completion
                // notification arrives.
                IsEnabled = false;
            }
            else
                IsEnabled = true;
        }

        protected override bool OnEffectuate()
        {
            // Returns true even when no search starts, for example with empty text or no attached
            // SearchArgumentControl.
            bool result = true;

            if (!SearchText.IsEmptyString())
            {
                SearchArgumentControl control;

                // Searching starts only from Initial, so effectuating during a search does
                // nothing.
                if (State is Initial && ((control = AttachedControl as SearchArgumentControl) != null))
                {
                    control.NavigateToSearchResult(this);

                    SetState(new Searching());
                }
            }

            return result;
        }

        public void ReceiveNotification(object notification, object parameter)
        {
            if (notification is ChatSearchCompleteUINotification)
            {
                // The notification is ignored in every state except Searching.
                if (State is Searching)
                    SetState(new Initial());
            }
        }

        #region private classes

        private class Searching : StateBase
        {
        }

        #endregion
    }
}
