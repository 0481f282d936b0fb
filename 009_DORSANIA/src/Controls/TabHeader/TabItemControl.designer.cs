using System;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Templates;
using DORSANIA.Controls.Pagination;
using DORSANIA.Model;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Controls.TabHeader {
    partial class TabItemControl {
        private void __init() {
        }

        private void Render_26(Element e1) {
            Document doc = e1.ownerDocument;
            Element e2;
            Control j1 = null;
            object ctx = this.DataContext;
            e2 = e1;
            e1 = doc.createElement("div");
            e2.appendChild(e1);
            BindingFactory.SetElementAttributeBinding(e1, "class", BindingFactory.CreateBinding(ctx, "ClassName"));
            e1.addEventListener("click", OnClick);
            j1 = new ContentPresenter();
            j1.DataContext = j1.DataContext ?? ctx;
            BindingFactory.SetBinding(j1, "Content", BindingFactory.CreateBinding(ctx, "Header"));
            j1.Parent = e1;
            j1 = null;
            e1 = e2;
        }

        protected override void InitializeComponent(IResourceDictionary resources) {
            base.InitializeComponent(resources);
            resources.AddResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate }, new DORSANIA.Templates.ControlTemplate(new Action<Element>(Render_26)));
        }
    }
}
