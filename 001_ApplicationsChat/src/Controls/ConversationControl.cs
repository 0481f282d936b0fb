/*
 * Shows a conversation's header and items, and has a separate 'working' template that shows a
 * loading indication. When the page is scrolled to the bottom, it calls FetchPast on the
 * ConversationModel data context. Rendering registers the control as a scroll target. Scroll
 * events schedule the bottom check on the next animation frame, while a ChatScrollUINotification
 * runs the same check at once.
 */
using System;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;
using Applications.Chat.Models;
using Applications.Chat.Commands;
using System.Diagnostics.Contracts;
using CS2JS.JavaScript;
using DORSANIA.Interfaces;
using DORSANIA;
using DORSANIA.Attributes;
using HTML = CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
    [DORSANIA.Attributes.ControlTemplateAttribute("show",
     @"
        <section class='.'>
            <h1>
                <ContentPresenter Content='{Header}' />
            </h1>
            <div class='ConversationItemsContainer'>
                <ItemsControl ItemsSource='{Items}' />
            </div>
        </section>
    ")]
    [DORSANIA.Attributes.ControlTemplateAttribute("working",
     @"
        <section class='.'>
            {DORSANIA.R.Table.Loading.Indication}
        </section>
    ")]
    internal partial class ConversationControl : InteractiveControl, INotificationReceiver
    {
        public ConversationControl()
        {
        }

        public void ReceiveNotification(object notification, object parameter)
        {
            ChatScrollUINotification n = notification as ChatScrollUINotification;
            if (n != null)
            {
                // Other notification types are ignored. The check never reads its timestamp
                // argument, so 0 is passed.
                OnScrollStep(0);
            }
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // register on scroll-event at main container ..
            SendCommand(new RegisterScrollTargetUICommand(), this);
        }

        private void OnScroll(HTML.Event e)
        {
            // Scroll events are ignored unless Parent is an HTML element. Otherwise the check
            // waits for the next animation frame instead of running inside the event.
            var parent_el = Parent as HTML.HTMLElement;
            if (parent_el != null)
            {
                Trace("M4560-01: @OnScroll " + e.type + " ...");
                RTE.window.requestAnimationFrame(new Action<double>(OnScrollStep));
            }
        }

        private void OnScrollStep(double timestamp)
        {
            // The bottom counts as reached when viewport height plus scroll offset is at least the
            // body height, e.g. 800 + 1200 >= 2000. Without a ConversationModel data context
            // nothing happens.
            if (RTE.window.innerHeight + RTE.window.scrollY >= RTE.document.body.offsetHeight)
            {
                ConversationModel dc = DataContext as ConversationModel;
                if (dc != null)
                {
                    dc.FetchPast();
                }
            }
        }
    }
}
