using System;
using System.Windows;

using CS2JS;

namespace Common
{
    /// <summary>
    /// Per-member grid column metadata; at most one per field or property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ColumnDescriptorAttribute : Attribute
    {
        public String CellTemplate { get; }

        public bool IsComputed { get; }

        public bool IsSortable { get; }

        public bool IsVisibleByDefault { get; }

        public int Position { get; }

        public String TextAlign { get; }

        public String Width { get; }

        public Type Mapping { get; }

        public String Label { get; }

        public String GridSection { get; }

        /// <summary>
        /// Every setting is optional. Defaults are hidden, not computed, not sortable, position 0,
        /// and null for the text values.
        /// </summary>
        public ColumnDescriptorAttribute(
            [GeneratorIgnore]string celltemplate = null
            , bool isvisiblebydefault = false
            , String textalign = null
            , bool iscomputed = false
            , bool issortable = false
            , String width = null
            , int position = 0
            , Type mapping = null
            , String label = null
            , String gridsection = null
            )
        {
            this.CellTemplate = celltemplate;
            this.IsVisibleByDefault = isvisiblebydefault;
            this.IsComputed = iscomputed;
            this.IsSortable = issortable;
            this.TextAlign = textalign;
            this.Position = position;
            this.Width = width;
            this.Mapping = mapping;
            this.Label = label;
            this.GridSection = gridsection;
        }
    }
}
