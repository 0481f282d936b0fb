/*
 * Renders any Content value into its parent element, choosing the method by the value's kind. In
 * order: null renders nothing, and an explicit Template is used if set. Strings become text or
 * resource keys, and non-managed values use ToString. A Control is reparented, and any other
 * managed object goes through a data template looked up by type and TemplateKey. Changing Content
 * or TemplateKey invalidates the presenter so it renders again.
 */
using System;

using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Diagnostics;
using DORSANIA.Templates;


namespace DORSANIA.Controls
{
    public partial class ContentPresenter : Control
    {
        public object Content
        {
            get
            {
                return _content;
            }
            set
            {
                // This is a reference comparison, so reassigning the same object does not
                // re-render even if its inner state changed.
                if (_content != value)
                {
                    _content = value;
                    Invalidate();
                }
            }
        }
        public bool EnableResources { get; set; }

        public DataTemplate Template { get; set; }
        [NotifyProperty]
        public partial string TemplateKey { get; set; }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case "TemplateKey":
                    Invalidate();
                    break;
            }
        }

        protected override void Render()
        {
            if (_content == null)
            {
                return;
            }
            // An explicit Template takes priority over every type-based choice, including strings
            // and controls.
            if (Template != null)
            {
                ApplyTemplate(Template);
                return;
            }

            if (Utility.IsString(_content))
            {
                if (EnableResources)
                {
                    // With EnableResources, the string is handed to ResourceManager to apply to
                    // the parent rather than shown literally.
                    ResourceManager.ApplyResource(Parent, (string)_content);
                }
                else
                {
                    Parent.textContent = (string)_content;
                }
                return;
            }
            // Values that are not managed objects, such as numbers or booleans, are shown through
            // ToString. The empty-string fallback avoids assigning null to textContent.
            if (Utility.IsManagedObject(_content) == false)
            {
                Parent.textContent = _content?.ToString() ?? "";
                return;
            }
            Control control = _content as Control;
            if (control != null)
            {
                RenderPresentedControl(control);
            }
            else
            {
                RenderTemplate();
            }
        }
        /// <summary>
        /// Looks up a template from Parent using the runtime type and TemplateKey. If none matches,
        /// an error is rendered in place of the content and a warning with the DOM path is logged.
        /// </summary>
        private void RenderTemplate()
        {
            Type type = _content.GetType();
            DataTemplate template = ResourceManager.LookupDataTemplate(Parent, type, TemplateKey);
            if (template == null)
            {
                RenderDataTemplateMissing(type, TemplateKey);
                return;
            }
            ApplyTemplate(template);
        }
        private void ApplyTemplate(DataTemplate template)
        {
            template.Render( _content, Parent);
        }
        /// <summary>
        /// Example: type A.B with key "row" is reported as "A.B:row"; an empty key leaves just
        /// "A.B".
        /// </summary>
        private void RenderDataTemplateMissing(Type type, string key)
        {
            string typename = type.FullName;
            if (Utility.IsEmptyString(key) == false)
            {
                typename += ":" + key;
            }
            ErrorRenderer.RenderError(Parent, "W2092-06: [" + typename + "] data-template unavailable.", null);
            Warning("W2092-06: [" + typename + "] data-template unavailable:\n" + Utility.GetDOMPath(Parent));
        }

        private void RenderPresentedControl(Control control)
        {
            // The control is not rendered here; assigning Parent attaches it to this presenter's
            // parent element.
            control.Parent = Parent;
        }

        private object _content;
    }
}
