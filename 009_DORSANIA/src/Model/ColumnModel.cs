/*
 * Describes one table column: its property name, display and sorting flags, cell styling and an
 * optional data template. ContainerStyle builds an inline CSS string from CellStyle, Width and
 * TextAlign on first read and caches it in _style, so later changes to those three are not
 * reflected. GetTemplate chooses between the fixed Template and a per-row template whose key is
 * read from Row through TemplateProperty and looked up in resources around the parent's template
 * source.
 */
using System;
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Controls;
using DORSANIA.Extensions;
using DORSANIA.Selectors;
using DORSANIA.Templates;


namespace DORSANIA.Model
{
    public partial class ColumnModel:ObservableObject
    {
        public string CellStyle { get; set; }
        public string CellClassName { get; set; }
        private string _style;
        public string ContainerStyle { get { return ValidateContainerStyle(); } }
        public string ContainerClassName { get { return CellClassName; } }
        public object Label;
        public string Name;
        public string ResourceKey { get; set; }
        public bool IsSortable { get; set; }
        public bool IsOptional { get; set; }

        [NotifyProperty]
        public partial bool IsVisible { get; set; }

        public bool IsDetailHidden { get; set; }

        public string GridSection { get; set; }
        public bool GridShowAlways { get; set; }
        public int OriginalPosition { get; internal set; }
        public TableViewModel Parent { get; private set; }
        private string _path;

        public string Path {
        get{
          // Path falls back to Name until a value is set; assigning null restores the fallback.
          return _path != null ? _path : Name;
        }
        set{
          _path = value;
        }
        }

        public int Position { get; set;}

        public object Row { get; set;}

        public DataTemplate Template { get; set;}
        public string TemplateProperty { get; set; }

        public string TextAlign { get; set; }
        public object UserContext { get; set; }
        public object Value { get; internal set; }
        public string Width { get; set; }

        public ColumnModel(TableViewModel parent,string name)
        {
        Parent = parent;
        Name = name;
        // New columns start visible and sortable; callers opt out afterwards, as
        // ColumnSelectionModel does for its own columns.
        IsVisible = true;
        IsSortable = true;
        }

        public override string ToString()
        {
        return GetType().Name+"("+Name+")";
        }

        protected void Warning(string message)
        {
        RTE.console.warn(message);
        }

        /**
          * Either the data template associated with the
          * column, or the data template associated with
          * the data model
          */
        public DataTemplate GetTemplate()
        {
        DataTemplate t = Template;
        // prioritary
        if(TemplateProperty!=null){

          Element source = Parent.TemplateSource.Parent;
          if(source!=null){
            // The key comes from the current Row, so Row must be set before calling; an empty key
            // keeps the default Template without a warning.
            string key = (string)BindingFactory.CreateBinding(Row,TemplateProperty).Read();
            if(!Utility.IsEmptyString(key))
            {
              // The lookup is keyed by this column model's runtime type plus the key.
              DataTemplate dt = ResourceManager.LookupDataTemplate(source,GetType(),key);
              if(dt != null){
                t = dt;
              }
              else {
                Warning("W3787-02: column model template '"+key+"' was not found, using default:\n"+Utility.GetDOMPath(source));
              }
            }
          }
          else {
            Warning("W3787-03: column model template source unavailable, using default.");
          }
        }
        return t;
        }

        private string ValidateContainerStyle()
        {
        // An all-null input still caches the empty string, so the work runs once per column.
        if(_style==null)
        {
          string result = "";
          // 1. copy construct style.
          if(!Utility.IsEmptyString(CellStyle)) result = CellStyle;
          // 2. append width. (the column could have an absolute width, like 75%).
          result = AppendStyleProperty(result,"width",Width);
          // 3. append style "text-align" if the model demands.
          result = AppendStyleProperty(result,"text-align",TextAlign);
          _style = result;
        }
        return _style;
        }

        private string AppendStyleProperty(string buffer,string tag,string value)
        {
        if(value!=null){
          // The separator goes only between entries: with CellStyle "color: red" and Width "75%"
          // the result is "color: red; width: 75%"; with no CellStyle it is "width: 75%".
          string delim = 0 < buffer.Length ? "; " : "";
          buffer = buffer + delim + tag + ": " + value;
        }
        return buffer;
        }

        protected override void OnPropertyChanged(String name)
        {
        base.OnPropertyChanged(name);
        }
    }
}
