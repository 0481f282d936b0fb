/*
 * Describes a record set for table display. A RecordSetDescriptor holds a header, the record type,
 * a command template exposing filtering and pagination, actions, and a list of ColumnDescriptor
 * entries. Each ColumnDescriptor carries layout, style and template settings for one column. Both
 * classes attach actions through WithAction, which creates the list on first use and returns the
 * instance for chaining.
 */
using System;
using System.Collections.Generic;

using QUASADEX.Attributes;
using QUASADEX.Commands.Workspace;
using QUASADEX.Commands.Database.Parameters;
using QUASADEX.Interfaces;

namespace QUASADEX.Commands.Database
{
    public class ColumnDescriptor
    {
        public string Name;

        public string MemberPath;
        public string DataPrefix;
        public string DataName;

        public string Label;
        public string CellStyle;
        public string CellClassName;
        public string CellTemplate;

        public string GridSection;        
        public string HeaderTemplate;
        
        public bool IsAggregate;
        public bool IsComputed;
        public bool IsSortable;
        public bool IsDetailHidden;

        public string Width;
        public string TextAlign;

        public int Position;

        /// <summary>
        /// Columns start visible unless a caller clears this flag.
        /// </summary>
        public bool IsVisibleByDefault = true;

        /// mapping / conversion
        [NonSerialized]
        public Func<object, object> Mapping;

        public List<ActionCommandDescriptor> Actions;

        public ColumnDescriptor()
        {

        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the Actions list and the Mapping
        /// delegate. If Actions was non-null, WithAction on the clone also adds to the original's
        /// list; if it was null, the clone gets its own new list.
        /// </summary>
        public ColumnDescriptor Clone()
        {
            return (ColumnDescriptor)this.MemberwiseClone();
        }

        public ColumnDescriptor WithAction(ActionCommandDescriptor action)
        {
            this.Actions = this.Actions ?? new List<ActionCommandDescriptor>();
            this.Actions.Add(action);
            return this;
        }
    }

    [HtmlConverter("DatabaseToHtmlConverter")]
    public class RecordSetDescriptor
    {
        public List<ColumnDescriptor> Columns;
        public string Header;
        public Type RecordType;

        public ICommandWithTableViewSupport CommandTemplate;
        public List<ActionCommandDescriptor> Actions;

        public object Origin;

        public string RenderingControlType;

        public string DataSetName;
        public string ViewMode;
        public bool EnableAutoGrid;

        public RecordSetDescriptor()
        {

        }

        public RecordSetDescriptor WithAction(ActionCommandDescriptor action)
        {
            this.Actions = this.Actions ?? new List<ActionCommandDescriptor>();
            this.Actions.Add(action);
            return this;
        }
    }
}
