/*
 * Shows a chat dialog's content through templates named for its states: a loading indicator while
 * working, and leading and trailing sections around Details when editing or around Result in
 * confirmation and completed. A failed state shows a general error message with Error. When
 * DataContext changes, the control subscribes to the new model's StateChanged event. Each later
 * state change checks whether the context is a ChatDialogContentModel that reports IsCompleted
 * and, if so, calls the overridable OnModelCompleted hook.
 */
using System;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using Applications.Chat.Models;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Controls.Abstract
{
    /// <remarks>
    /// History:
    /// M4546-02: React to model to handle Completed state modifications.
    /// </remarks>
    [ControlTemplate("working", @"
        <div class='.'>
            <div>
                {DORSANIA.R.Table.Loading.Indication}
            </div>
        </div>
    ")]
    [ControlTemplate("editing", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <p>
                <ContentPresenter Content='{Details}' />
            </p>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    [ControlTemplate("confirmation", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <p>
                <ContentPresenter Content='{Result}' />
            </p>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    [ControlTemplate("completed", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <p>
                <ContentPresenter Content='{Result}' />
            </p>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    [ControlTemplate("failed", @"
        <div class='.'>
            <p>
                {CHAT.R.Error.GeneralMessage}
            </p>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </div>
    ")]
    partial class ChatDialogContentControl : InteractiveControl
    {
        #region Members

        // Calls the base first so its own handling of the change runs before the DataContext
        // reaction; other property names go only to the base.
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case "DataContext":
                    OnDataContextChanged();
                    break;
            }
        }

        // Subscribes only when the new DataContext is an InteractiveStatefulModel; any other
        // value, including null, leads to no subscription here.
        protected virtual void OnDataContextChanged()
        {
            var model = DataContext as InteractiveStatefulModel;

            if (model != null)
            {
                model.StateChanged += OnModelStateChanged;
            }
        }

        // Reads DataContext again rather than using sender, so the check applies to the current
        // context. Nothing happens for states other than completed, or when the context is not a
        // ChatDialogContentModel.
        protected virtual void OnModelStateChanged(object sender, EventArgs e)
        {
            var model = DataContext as ChatDialogContentModel;
            if (model != null)
            {
                if (model.IsCompleted)
                {
                    OnModelCompleted();
                }
            }
        }

        // Overridable hook for work on completion; here it only writes a trace entry.
        protected virtual void OnModelCompleted()
        {
            Trace(true, "M4546-02: model completed.");
        }

        #endregion

        public ChatDialogContentControl() { }
    }
}
