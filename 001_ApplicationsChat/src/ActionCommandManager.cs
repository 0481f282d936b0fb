/*
 * Normalizes the action lists attached to chat read results and menu command lists. Each
 * ActionCommandDescriptor is rebuilt with resource-key defaults derived from its identifier, and
 * each ActionCommandIDList is expanded into one descriptor per identifier, with "-" becoming a
 * menu separator. The ChatReadResult and ActionMenuCommandList overloads replace their Actions or
 * Items lists in place with the list overload's output. That overload in turn calls the descriptor
 * overload for each entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using CS2JS;

using DORSANIA;
using DORSANIA.Commands;

using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;

using Applications.Chat.Data;
using Applications.Chat.Data.DIGID;
using Applications.Chat.Controls;

using Applications.Chat.Models;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat
{
    class ActionCommandManager
    {
        #region API

        /// <summary>
        /// Wraps a bare identifier in a descriptor so it gets the same defaults; e.g. "Reply"
        /// yields Header "{CHAT.R.Command.Reply.Header}" and Text "action:ChatReplyUICommand".
        /// </summary>
        public static ActionCommandDescriptor Translate(String commandid)
        {
            return Translate(new ActionCommandDescriptor() { Identifier = commandid });
        }

        /// <summary>
        /// Builds a new descriptor and never mutates the argument. Identifier, DebugTag and
        /// Description are copied; Header, Icon, Type and Text are the argument's where it has
        /// them, else the defaults derived from the identifier.
        /// </summary>
        public static ActionCommandDescriptor Translate(ActionCommandDescriptor argument)
        {
            String cmdid = argument.Identifier;

            ActionCommandDescriptor rv = new ActionCommandDescriptor();

            rv.Identifier = cmdid;
            rv.DebugTag = argument.DebugTag;

            rv.Description = argument.Description;

            rv.Header = argument.Header ?? "{CHAT.R.Command." + cmdid + ".Header}";
            rv.Icon = argument.Icon ?? "{CHAT.R.Command." + cmdid + ".Icon}";
            // The description is a tooltip: an attribute shows a resource key as it stands, so it gets its text here.
            rv.Description = rv.Description ?? ResourceManager.ConvertToHtmlString("{CHAT.R.Command." + cmdid + ".Description}");
            rv.Type = argument.Type ?? "action-command";
            rv.Text = argument.Text ?? "action:Chat" + cmdid + "UICommand";

            return rv;
        }

        /// <summary>
        /// Returns a new list, or null when arglist is null. Items that are neither descriptors nor
        /// ID lists are dropped, so the result can be shorter or longer than the input: an ID list
        /// naming A, "-" and B adds a descriptor, a separator and a descriptor.
        /// </summary>
        public static List<Object> Translate(List<Object> arglist)
        {
            List<Object> rv = null;

            if (arglist != null)
            {
                rv = new List<object>();

                foreach (Object item in arglist)
                {
                    ActionCommandDescriptor acd = item as ActionCommandDescriptor;

                    if (acd != null)
                    {
                        rv.Add(Translate(acd));
                        continue;
                    }

                    ActionCommandIDList cmdlist = item as ActionCommandIDList;

                    if (cmdlist != null)
                    {
                        foreach (var cmdid in Utility.SplitIdentifierList(cmdlist.SList))
                        {
                            if (cmdid == "-")
                            {
                                rv.Add(new ActionMenuSeparator());
                            }
                            else
                            {
                                rv.Add(Translate(
                                    new ActionCommandDescriptor() { Identifier = cmdid }));
                            }
                        }

                        continue;
                    }
                }
            }

            return rv;
        }

        /// <summary>
        /// Mutates rr and returns the same instance; only entries of Items that are ChatItemData
        /// are touched, and an Actions list that is null stays null.
        /// </summary>
        public static ChatReadResult Translate(ChatReadResult rr)
        {
            if (rr.BaseItem != null)
            {
                rr.BaseItem.Actions = Translate(rr.BaseItem.Actions);
            }

            if (rr.Items != null)
            {
                foreach (Object item in rr.Items)
                {
                    ChatItemData ci = item as ChatItemData;

                    if (ci != null)
                    {
                        ci.Actions = Translate(ci.Actions);
                    }
                }
            }

            return rr;
        }

        /// <summary>
        /// Replaces Items in place and returns the same cmdlist, so callers may use either
        /// reference.
        /// </summary>
        public static ActionMenuCommandList Translate(ActionMenuCommandList cmdlist)
        {
            cmdlist.Items = Translate(cmdlist.Items);

            return cmdlist;
        }

        #endregion
    }
}
