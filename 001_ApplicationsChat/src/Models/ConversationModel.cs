/*
 * Shows one chat conversation as a list of rendered items and keeps it in step with the server.
 * Attaching a control moves the model from Initial into Reading(All), and each entry into a
 * Reading state sends a ChatReadCommand built for its mode; when the reply completes, the model
 * drops to Idle. While Idle, a change notification whose URI starts with this conversation's URI
 * triggers Reading(Updates), and FetchPast triggers Reading(Past) until an empty past page has
 * been seen. ApplyResults places new items at the top or bottom and tracks the earliest and latest
 * change ticks that later Updates and Past filters use.
 */
using System;
using DORSANIA;
using DORSANIA.Model;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Controls;
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using DORSANIA.Interfaces;
using CS2JS.Attributes;
using CS2JS.DotNet;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;
using QUASADEX.Commands.Database.Parameters;
using CS2JS.JavaScript;
using QUASADEX.UI.Models;

namespace Applications.Chat.Models
{
    partial class ConversationModel : InteractiveStatefulModel, INotificationReceiver
    {
        /// <summary>
        /// Smallest and largest ChangeTimeTick seen so far, compared as strings; they bound the
        /// next Past and Updates reads.
        /// </summary>
        string _firstchangetime;
        string _lastchangetime;

        [NotifyProperty]
        public partial ChatReadResult Result { get; private set; }
        public ObservableCollection<object> Items { get; set; }
        public string URI { get; set; }
        /// <summary>
        /// Set once a Past read returns no items, after which FetchPast does nothing.
        /// </summary>
        public bool WasAllPastFetched { get; private set; }

        /// <summary>
        /// All is the first full read, Updates fetches records changed after the latest tick, and
        /// Past fetches records changed before the earliest tick.
        /// </summary>
        enum FetchMode
        {
            All,
            Updates,
            Past
        }

        class Reading: StateBase
        {
            public FetchMode Mode { get; }
            public Reading(FetchMode mode)
            {
                this.Mode = mode;
            }
        }
        class Idle : StateBase
        {
        }

        public ConversationModel()
        {
            this.Items = new ObservableCollection<object>();

            this.Header = new TextResourceModel("{CHAT.R.Loading}");
            this.Template = "working";
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // The list is shown when Idle or during Updates and Past reads; only the first full
            // read shows the working template, so incremental reads do not blank the conversation.
            var displayed = this.State is Idle;
            if (this.State is Reading reading)
            {
                // The request goes out on entering the state, so setting a Reading state is the
                // only way a read starts.
                this.SendRequest(this.CreateReadRequest(reading));
                displayed = reading.Mode != FetchMode.All;
            }

            this.Template = displayed ? "show": "working";
        }
        public void FetchPast()
        {
            if (this.State is Idle && !this.WasAllPastFetched)
            {
                this.SetState(new Reading(FetchMode.Past));
            }
        }
        protected override void OnControlAttached()
        {
            base.OnControlAttached();

            if (this.State is Initial)
            {
                this.SetState(new Reading(FetchMode.All));
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
        }

        protected override void OnResultReceived(object result)
        {
            bool received = false;

            // Only a ChatReadResult received while Reading is consumed here; anything else goes to
            // the base class.
            if (this.State is Reading state && result is ChatReadResult rr)
            {
                received = this.ApplyResults(state, rr);
            }

            if (!received)
            {
              base.OnResultReceived(result);
            }
        }
        protected override void OnResultComplete()
        {
            base.OnResultComplete();
            // Returning to Idle is what lets FetchPast and notifications start the next read,
            // since new reads start only from Idle or Initial.
            if (this.State is Reading)
            {
                this.SetState(new Idle());
            }
        }

        void INotificationReceiver.ReceiveNotification(object notification, Object parameter)
        {
            switch (notification)
            {
                case ChangeNotificationRecord cn:
                    // Prefix match, so changes to the conversation and to any path below it count;
                    // notifications arriving during a read are dropped, not queued.
                    if (cn.URI.StartsWith(this.URI))
                    {
                        if (this.State is Idle)
                        {
                            this.Trace($"R4559-08: notification conversation {this.URI} ...");

                            this.SetState(new Reading(FetchMode.Updates));
                        }
                    }
                    break;
            }
        }

        private object CreateReadRequest(Reading state)
        {
            var request = new ChatReadCommand();
            request.LogicalPath = this.URI;
            var pagination = new RecordSetPaginationParameters();
            request.Pagination = pagination;
            // Results are ordered by ChangeTimeTick; All and Past sort newest first, and Updates
            // leaves SortDescending unset.
            pagination.SortingKey = nameof(ChatItemData.ChangeTimeTick);
            var pfilters = new RecordSetFilteringParameters();
            request.Filtering = pfilters;

            switch (state.Mode)
            {
                case FetchMode.All:
                    pagination.SortDescending = true;
                    break;

                case FetchMode.Updates:
                    // If no item has been applied yet, _lastchangetime is still null when this
                    // filter is built.
                    pfilters.WithFilter("ChangeTimeAfter", _lastchangetime);
                    break;

                case FetchMode.Past:
                    pfilters.WithFilter("ChangeTimeBefore", _firstchangetime);
                    pagination.SortDescending = true;
                    break;
            }

            this.Trace($"M4560-05: read request {state.Mode} ...");

            return request;
        }

        private bool ApplyResults(Reading state, ChatReadResult rr)
        {
            var count = 0;
            // The header switches from the loading text to the conversation's display name plus a
            // localized suffix on every reply.
            this.Header = new TextResourceModel($"{rr.BaseItem.DisplayName} {{CHAT.R.Conversation.TitleSuffix}}");

            foreach (var item in rr.Items)
            {
                if (this.ShouldDisplayItem(item))
                {
                    // Each item is rendered from its own URI, formed by appending its name to the
                    // reply's base URI.
                    var output = new StaticHtmlContentModel(rr.BaseURI + item.Name);
                    output.RenderingTemplate = "conversation-item";

                    // Newest-first reads (All, Past) append, so older entries land further down;
                    // Updates inserts at index 0, which places later items of the same reply above
                    // earlier ones.
                    switch (state.Mode)
                    {
                        case FetchMode.All:
                        case FetchMode.Past:
                            this.Items.Add(output);
                            break;

                        default:
                            this.Items.Insert(0, output);
                            break;
                    }
                    ++count;
                }

                // Ticks are tracked for every item, displayed or not, so the template filter does
                // not leave gaps in the next Updates or Past read.
                if (Utility.CompareStrings(_lastchangetime, item.ChangeTimeTick) < 0)
                {
                    _lastchangetime = item.ChangeTimeTick;
                }

                // An empty first tick takes the first item's tick; e.g. ticks "500", "300", "400"
                // leave _firstchangetime at "300".
                if (Utility.IsEmptyString(_firstchangetime) || Utility.CompareStrings(item.ChangeTimeTick, _firstchangetime) < 0)
                {
                    _firstchangetime = item.ChangeTimeTick;
                }
            }

            this.Trace($"applied {count} item(s).");

            // The placeholder is added when nothing is shown and removed once real items arrive
            // later.
            if (this.Items.Count == 0)
            {
                this.Items.Add(new TextResourceModel("{CHAT.R.Conversation.NoItems}"));
            }
            else if (count > 0)
            {
                // Scanning backwards keeps indexes valid while placeholders are removed.
                for (var i = this.Items.Count - 1; i >= 0; --i)
                {
                    if (this.Items[i] is TextResourceModel)
                    {
                        this.Items.RemoveAt(i);
                    }
                }
            }


            // Only an empty Past reply marks the end of history; an empty All or Updates reply
            // does not.
            if (rr.Items.Count == 0 && state.Mode == FetchMode.Past)
            {
                this.Trace($"M4560-06: past was received entirely.");
                this.WasAllPastFetched = true;
            }

            // The reply is always reported as consumed, so the base class never sees a
            // ChatReadResult taken in Reading.
            return true;
        }

        private bool ShouldDisplayItem(ChatItemData item)
        {
            // Only items whose Template is directory are shown; the others still advance the
            // change ticks.
            return
                item.Template == "directory"
            ;
        }
    }
}
