/*
 * Describes commands offered in a workspace UI and how they are grouped into menus.
 * ActionCommandDescriptor is built fluently: each With method sets or adds one value and returns
 * the same instance. ActionMenuCommandList collects items of any type, and ActionMenuSeparator
 * carries no data.
 */
using System;
using System.Collections.Generic;

using QUASADEX.Attributes;
using QUASADEX.Language.Syntax;

namespace QUASADEX.Commands.Workspace
{
    /// <summary>
    /// Each named value other than Unspecified is a distinct single bit, so values combine with |
    /// without overlapping.
    /// </summary>
    public enum ActionCommandPresentation : int
    {
        Unspecified = 0x00,
        Quick       = 0x01,
        Header      = 0x02,
        Default     = 0x08,
        Delete      = 0x10,
        ContextMenu = 0x20
    }

    [HtmlConverter("WorkspaceRenderingToHtmlConverter")]
    public class ActionCommandDescriptor
    {
        public string Identifier;
        public string[] MenuPath;
        public ActionCommandPresentation Presentation;

        public string Type;
        public string Text;
        public string Icon;

        /// content
        public object Header;
        public object Description;

        public double Priority;

        /// standardized command parameters
        public List<KeyValuePairSyntax> Parameters;

        /// for debugging
        public string DebugTag;

        public ActionCommandDescriptor()
        {
            
        }

        public ActionCommandDescriptor WithPresentation(ActionCommandPresentation flags)
        {
            // OR accumulates flags across calls and never clears any. Quick then Header gives
            // 0x03, and passing Unspecified leaves the value unchanged.
            this.Presentation |= flags;
            return this;
        }
        
        public ActionCommandDescriptor WithContent(object content)
        {
            // Content goes into Header; Description is set only through WithDescription.
            this.Header = content;
            return this;
        }

        public ActionCommandDescriptor WithParameter(string name, string value)
        {
            // The list is created on first use. Repeated names are appended, not replaced, and
            // values are always strings even though Value is typed object.
            this.Parameters = this.Parameters ?? new List<KeyValuePairSyntax>();
            this.Parameters.Add(new KeyValuePairSyntax(name, value));
            return this;
        }
        

        public ActionCommandDescriptor WithIdentifier(string id)
        {
            this.Identifier = id;
            return this;
        }

        public ActionCommandDescriptor WithPriority(double priority)
        {
            this.Priority = priority;
            return this;
        }

        public ActionCommandDescriptor WithDescription(object description)
        {
            this.Description = description;
            return this;
        }
    }

    public class ActionMenuCommandList
    {
        public string Identifier;

        /// content
        public object Header;


        public List<object> Items;

        public ActionMenuCommandList()
        {

        }

        public ActionMenuCommandList WithItem(object argument)
        {
            // Null items are skipped, and Items stays null until the first non-null item is added.
            if (argument != null)
            {
                this.Items = this.Items ?? new List<object>();
                this.Items.Add(argument);
            }

            return this;
        }
        public ActionMenuCommandList WithItems(IEnumerable<object> arguments)
        {
            // Only a null sequence is skipped; AddRange still adds any null elements inside it.
            if (arguments != null)
            {
                this.Items = this.Items ?? new List<object>();
                this.Items.AddRange(arguments);
            }

            return this;
        }
    }

    public class ActionMenuSeparator
    {
        public ActionMenuSeparator()
        {

        }
    }
}
