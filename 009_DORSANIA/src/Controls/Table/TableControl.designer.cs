using System;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Templates;
using DORSANIA.Controls.Pagination;
using DORSANIA.Model;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Controls.Table {
    partial class TableControl {
        private void __init() {
        }
        
        private void Render_33(Element e1) {
            Document doc = e1.ownerDocument;
            Element e2, e3, e4, e5, e6, e7;
            Control j1 = null;
            object ctx = this.DataContext;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableControlPanel TablePaginationContainer");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "PaginationHeader"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableDialogContainer");
            RegisterElement("dialog", e1);
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "ErrorInfoContainer");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "Error"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            BindingFactory.SetElementVisibilityBinding(e1, BindingFactory.CreateBinding(ctx, "IsRecordSetEmpty"));
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "EmptyRecordSetIndication"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableControlPanel TableContentContainer");
            BindingFactory.SetElementVisibilityBinding(e1, BindingFactory.CreateBinding(ctx, "IsRowsVisible"));
            e3 = e1;
            e1 = doc.createElement("table");
            e3.appendChild(e1);
            BindingFactory.SetElementAttributeBinding(e1, "class", BindingFactory.CreateBinding(ctx, "ClassName"));
            e4 = e1;
            e1 = doc.createElement("tbody");
            e4.appendChild(e1);
            e1.setAttribute("class", "TableControlHeader");
            e5 = e1;
            e1 = doc.createElement("tr");
            e5.appendChild(e1);
            j1 = new ItemsControl();
            j1.DataContext = j1.DataContext ?? ctx;
            ((ItemsControl) j1).ElementTag = "th";
            BindingFactory.SetBinding(j1, "ItemsSource", BindingFactory.CreateBinding(ctx, "ColumnHeaders"));
            j1.Parent = e1;
            j1 = null;
            e1 = e5;
            e1 = e4;
            e4 = e1;
            e1 = doc.createElement("tbody");
            e4.appendChild(e1);
            e1.setAttribute("class", "TableControlBody");
            j1 = new ItemsControl();
            j1.DataContext = j1.DataContext ?? ctx;
            ((ItemsControl) j1).ElementTag = "tr";
            ((ItemsControl) j1).ElementClass = "TableRowHighlighter";
            BindingFactory.SetBinding(j1, "ItemsSource", BindingFactory.CreateBinding(ctx, "Rows"));
            j1.Parent = e1;
            j1 = null;
            e1 = e4;
            e1 = e3;
            e1 = e2;
        }

        private void Render_34(Element e1) {
            Document doc = e1.ownerDocument;
            Element e2, e3, e4, e5, e6, e7;
            Control j1 = null;
            object ctx = this.DataContext;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableControlPanel TablePaginationContainer");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "PaginationHeader"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableDialogContainer");
            RegisterElement("dialog", e1);
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "ErrorInfoContainer");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "Error"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            BindingFactory.SetElementVisibilityBinding(e1, BindingFactory.CreateBinding(ctx, "IsRecordSetEmpty"));
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "EmptyRecordSetIndication"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableControlPanel TableContentContainer");
            BindingFactory.SetElementVisibilityBinding(e1, BindingFactory.CreateBinding(ctx, "IsRowsVisible"));
            e3 = e1;
            e1 = doc.createElement("div");
            e3.appendChild(e1);
            e1.setAttribute("class", "TableGrid");
            j1 = new ItemsControl();
            j1.DataContext = j1.DataContext ?? ctx;
            ((ItemsControl) j1).ElementTag = "div";
            ((ItemsControl) j1).ElementClass = "TableGridItem";
            BindingFactory.SetBinding(j1, "ItemsSource", BindingFactory.CreateBinding(ctx, "Rows"));
            j1.Parent = e1;
            j1 = null;
            e1 = e3;
            e1 = e2;
        }

        private void Render_35(Element e1) {
            Document doc = e1.ownerDocument;
            Element e2;
            Control j1 = null;
            object ctx = this.DataContext;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableViewRecordSetLoading");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "ProgressIndication"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
        }

        private void Render_36(Element e1) {
            Document doc = e1.ownerDocument;
            Element e2;
            Control j1 = null;
            object ctx = this.DataContext;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableViewRecordSetFailed");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "Error"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
        }

        private void Render_37(Element e1) {
            Document doc = e1.ownerDocument;
            Element e2, e3, e4, e5;
            Control j1 = null;
            object ctx = this.DataContext;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableControlPanel TablePaginationContainer");
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "PaginationHeader"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            e1.setAttribute("class", "TableDialogContainer");
            RegisterElement("dialog", e1);
            e1 = e2;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "EmptyRecordSetIndication"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
        }

        private static void Render_38(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new RowViewControl();
            j1.DataContext = j1.DataContext ?? dc;
            j1.Parent = e1;
            j1 = null;
        }

        private static void Render_39(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new PaginationHeaderControl();
            j1.DataContext = j1.DataContext ?? dc;
            j1.Parent = e1;
            j1 = null;
        }

        private static void Render_40(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new ColumnSelectionControl();
            j1.DataContext = j1.DataContext ?? dc;
            j1.Parent = e1;
            j1 = null;
        }

        private static void Render_41(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new CheckBoxControl();
            j1.DataContext = j1.DataContext ?? dc;
            BindingFactory.SetBinding(j1, "IsChecked", BindingFactory.CreateBinding(dc, "Value"));
            j1.Parent = e1;
            j1 = null;
        }

        private static void Render_42(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new ColumnPositionControl();
            j1.DataContext = j1.DataContext ?? dc;
            j1.Parent = e1;
            j1 = null;
        }

        private static void Render_43(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new HtmlContentControl();
            j1.DataContext = j1.DataContext ?? dc;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(dc, "Value"));
            j1.Parent = e1;
            j1 = null;
        }

        private static void Render_44(object dc, Element e1) {
            Document doc = e1.ownerDocument;
            Control j1 = null;
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? dc;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(dc, "Value"));
            j1.Parent = e1;
            j1 = null;
        }

        protected override void InitializeComponent(IResourceDictionary resources) {
            base.InitializeComponent(resources);
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = "table-view-mode" }, new DORSANIA.Templates.ControlTemplate(new Action<Element>(Render_33)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = "grid-view-mode" }, new DORSANIA.Templates.ControlTemplate(new Action<Element>(Render_34)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = "recordset-loading" }, new DORSANIA.Templates.ControlTemplate(new Action<Element>(Render_35)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = "recordset-failed" }, new DORSANIA.Templates.ControlTemplate(new Action<Element>(Render_36)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = "recordset-empty" }, new DORSANIA.Templates.ControlTemplate(new Action<Element>(Render_37)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, DataType = typeof(RowViewModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_38)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, DataType = typeof(PaginationHeaderModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_39)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, DataType = typeof(ColumnSelectionModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_40)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, Key = "checkbox", DataType = typeof(ColumnModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_41)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, Key = "column-position", DataType = typeof(ColumnModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_42)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, Key = "resourcetext", DataType = typeof(ColumnModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_43)));
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, DataType = typeof(ColumnModel) }, new DORSANIA.Templates.DataTemplate(new Action<object, Element>(Render_44)));
        }

    }
}
