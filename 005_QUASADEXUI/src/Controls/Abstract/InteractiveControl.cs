/*
 * Base for controls whose data context is an InteractiveModel. The model's Template string picks a
 * named template from the dictionary; a null string picks the standard template. After rendering,
 * the control attaches itself to the model and applies the default content decor to its parent.
 * StartDialog places a DialogPresenter, carrying the given data context, inside a named child
 * element, and EndDialog clears that element. A missing template or a missing dialog element is
 * reported as a warning rather than thrown.
 */
using System;
using QUASADEX.UI.Models.Abstract;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Controls.Dialog;
using DORSANIA.Extensions;
using DORSANIA.Templates;

namespace QUASADEX.UI.Controls.Abstract
{
    public abstract class InteractiveControl : LayoutControl
    {
        protected override ControlTemplate SelectControlTemplate()
        {
            string tn = null;

            if (DataContext is InteractiveModel im)
            {
                tn = im.Template;
            }

            ControlTemplate result;

            if (tn == null)
            {
                // Select standard control template:
                result = base.SelectControlTemplate();
            }
            else
            {
                result = Dictionary.LookupControlTemplate(tn);
            }

            return result;
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();

            if (DataContext is InteractiveModel im)
            {
                // Called after base.RenderComplete, so the model is attached only once this
                // control has finished rendering.
                im.AttachControl(this);
            }

            ResourceManager.DefaultContentDecor.ApplyTo(Parent);
        }

        protected override void OnTemplateNotFound()
        {
            if (DataContext is InteractiveModel im &&
                im.Template != null)
            {
                // Separate warning codes tell a named template that was not found apart from the
                // case with no model template name.
                Warning(@"W4180-08: control [" + this + @"] template '" + im.Template + @"' was not found.");
            }
            else
            {
                Warning(@"W4180-09: control [" + this + "] template not found.");
            }

            base.OnTemplateNotFound();
        }

        public bool StartDialog(string elementname, object dc, EventHandler onclosed = null)
        {
            bool result = false;

            if (TryGetElement(elementname) is HTMLElement he)
            {
                var pr = new DialogPresenter();
                pr.DataContext = dc;

                if (onclosed != null)
                {
                    pr.Closed += onclosed;
                }

                // Parent is set last, so the presenter already has its data context and Closed
                // handler when it joins the element.
                pr.Parent = he;
                result = true;
            }
            else
            {
                Warning("W3867-02: control [" + GetType().Name + "] element '" + elementname + "' not found, dialog omitted.");
            }

            return result;
        }

        protected bool EndDialog(string elementname)
        {
            bool result = false;

            if (TryGetElement(elementname) is HTMLElement el)
            {
                // Clearing the element's nodes removes whatever the presenter put there; false
                // means no element with that name exists.
                el.clearNode();
                result = true;
            }

            return result;
        }

        protected virtual void OnDialogClosed(object sender, EventArgs e)
        {
            Warning("@OnDialogClosed TODO: refresh model");
        }
    }
}
