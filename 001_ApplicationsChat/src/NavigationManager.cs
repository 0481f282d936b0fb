/*
 * Adapts the navigation history base class to this application: document and model navigation are
 * forwarded to ApplicationModel, which replaces its Content, and action navigation executes the
 * command on the sender.
 */
using System;
using System.Windows;

using CS2JS;

using DORSANIA;
using DORSANIA.Commands;

namespace Applications.Chat
{
    class NavigationManager : NavigationHistoryManager
    {
        public override Control MasterControl
        {
            get { return Application.Instance.MainControl; }
        }

        public ApplicationModel Model { get; private set; }

        public NavigationManager(ApplicationModel model)
        {
            this.Model = model;
        }

        protected override bool NavigateToDocument(Control sender, String documenturi)
        {
            return this.Model.NavigateToURI(documenturi);
        }

        protected override bool NavigateToModel(Control sender, Object model)
        {
            return this.Model.NavigateToModel(model);
        }

        /// <summary>
        /// The cast throws if sender does not implement ICommandTarget.
        /// </summary>
        protected override bool NavigateToAction(Control sender, Object actioncommand)
        {
            return ((ICommandTarget)sender).ExecuteRoutedCommand(actioncommand, null);
        }
    }
}
