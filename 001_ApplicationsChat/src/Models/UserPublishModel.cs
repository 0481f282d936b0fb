/*
 * Publishes a user manifest. It asks for the current manifest of WorkspaceURI with a
 * manifest-inquiry command, and publishes with the base command marked with the UserManifest
 * template. New instances start with access control that lets "public" read.
 */
using Applications.Chat.Data;
using DORSANIA.Model;
using System;

namespace Applications.Chat.Models
{
    internal class UserPublishModel : PublishModel
    {
        public UserPublishModel()
        {
            Header = new TextResourceModel("{CHAT.R.UserPublish.Dialog.Header}");
            AccessControl = GetDefaultAccessControl();
        }

        protected override void SendInquiryRequest()
        {
            ChatManifestCommand command = new ChatManifestCommand();

            command.Action = "manifest-inquiry";
            command.LogicalPath = WorkspaceURI;

            SendRequest(command);
        }

        private AccessControlCollection GetDefaultAccessControl()
        {
            AccessControlCollection list = new AccessControlCollection().WithReader("public");
            return list;
        }

        protected override Object CreatePublishCommand()
        {
            // The base must return a ChatManifestCommand here; any other type makes the cast
            // throw.
            ChatManifestCommand command = (ChatManifestCommand)base.CreatePublishCommand();
            command.Template = "UserManifest";

            Trace("@CreatePublishCommand:\n" + CS2JS.JavaScript.Utility.ToJSON(command));

            return command;
        }
    }
}
