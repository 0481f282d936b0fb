/*
 * Variant of the interactive base control in which the model can ask to be rendered again.
 * Template selection, dialog placement and the warnings work the same way as in
 * InteractiveControl. On each completed render, the control clears its pending flag, re-subscribes
 * to the model's RenderingRequested event and calls Initialize on the model. A RenderingRequested
 * event then invalidates the control once; further requests before the next render are dropped.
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
    public abstract partial class InteractiveControl2 : LayoutControl
    {
        /// <summary>
        /// Reset on every render; set when the model asks to be rendered again.
        /// </summary>
        bool _renderingrequested;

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
                // A non-null name is looked up as given; the standard template is not used as a
                // fallback here.
                result = Dictionary.LookupControlTemplate(tn);
            }

            return result;
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // The flag is cleared after the base render, so a request raised during Initialize
            // below triggers a fresh Invalidate.
            _renderingrequested = false;

            if (DataContext is InteractiveModel im)
            {
                // The model is subscribed and initialized on every render; the handler is removed
                // first so the same model holds a single subscription.
                im.RenderingRequested -= OnRenderingRequested;
                im.RenderingRequested += OnRenderingRequested;
                // Initialize runs on every render, not only the first, so the model is
                // re-initialized after each invalidation.
                im.Initialize();
            }

            ResourceManager.DefaultContentDecor.ApplyTo(Parent);
        }

        protected void OnRenderingRequested(object sender, EventArgs e)
        {
            // Example: three requests before the next render call Invalidate once; the flag
            // returns to false in RenderComplete.
            if (!_renderingrequested)
            {
                _renderingrequested = true;
                Invalidate();
            }
        }

        protected override void OnTemplateNotFound()
        {
            if (DataContext is InteractiveModel im &&
                im.Template != null)
            {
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

                // The presenter is fully set up before it is placed, so its Closed handler is
                // already attached when it joins the element.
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
                // Clears the named element, which removes the presenter that StartDialog placed
                // there.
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
