/*
 * Attribute on a field or property describing how it appears as a grid column. Constructor
 * arguments fill the get-only values, while key, row-command and styling settings are given as
 * named properties.
 */
using System;
using System.Windows;

using CS2JS;

namespace Common
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ColumnDescriptorAttribute : Attribute
    {
        public String CellTemplate { get; }

        public bool IsComputed { get; }

        public bool IsSortable { get; }

        public bool IsVisibleByDefault { get; }

        public int Position { get; }

        public String TextAlign { get; }

        public String Width { get; private set; }

        public Type Mapping { get; }

        public String Label { get; }

        public String GridSection { get; private set; }

        public bool IsKey { get; set; }

        public bool IsRowCommand { get; set; }

        public int RowCommandOrder { get; set; }

        public bool Hidden { get; set; }

        public bool Volatile { get; set; }

        /// <summary>
        /// ColumnWidth and Group are settable aliases of Width and GridSection. Named arguments are
        /// applied after the constructor, so a named ColumnWidth or Group overrides the width or
        /// gridsection constructor argument.
        /// </summary>
        public String ColumnWidth { get => Width; set => Width = value; }

        public String Group { get => GridSection; set => GridSection = value; }

        public String Css { get; set; }

        public String Classes { get; set; }

        public String Format { get; set; }

        /// <summary>
        /// name becomes CellTemplate and priority becomes Position; unset arguments leave flags
        /// false, Position 0 and the rest null.
        /// </summary>
        public ColumnDescriptorAttribute(
            [GeneratorIgnore]string name = null
            , bool show = false
            , String textalign = null
            , bool iscomputed = false
            , bool issortable = false
            , String width = null
            , int priority = 0
            , Type mapping = null
            , String label = null
            , String gridsection = null
            )
        {
            this.CellTemplate = name;
            this.IsVisibleByDefault = show;
            this.IsComputed = iscomputed;
            this.IsSortable = issortable;
            this.TextAlign = textalign;
            this.Position = priority;
            this.Width = width;
            this.Mapping = mapping;
            this.Label = label;
            this.GridSection = gridsection;
        }
    }
}
