/*
 * Wraps a single HTML text input and keeps its value and the Text property in step in both
 * directions. After rendering, the string properties are copied into input attributes, Text into
 * the input's value, and IsEnabled/IsReadOnly into the disabled and readonly state. Input, change
 * and key-up events read the value back into Text through CaptureControlValue. While it assigns
 * Text it raises the _updating flag, so the resulting Text change does not write the value back
 * into the input. Class, autocomplete and number-attribute changes call Invalidate, while Text and
 * enablement changes update the live element directly.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <input class='TextInputControl'
               type='text'
               name='input'
               title='{binding element=this,path=Title}'
               oninput='OnChange'
               onchange='OnChange'
               onkeyup='OnKeyUp'
               />
    ")]
    public partial class TextInputControl : InputControl
    {
        /// <summary>
        /// Specifies the text to display.
        /// </summary>
        [NotifyProperty]
        public partial string Text { get; set; }

        /// <summary>
        /// Specifies the text alignment to use.
        /// </summary>
        [NotifyProperty]
        public partial string TextAlignment { get; set; }

        [NotifyProperty]
        public partial string AutoComplete { get; set; }

        [NotifyProperty]
        public partial string ClassName { get; set; }

        [NotifyProperty]
        public partial bool IsNumber { get; set; }

        [NotifyProperty]
        public partial bool IsReadOnly { get; set; }

        [NotifyProperty]
        public partial string MinimumLength { get; set; }

        [NotifyProperty]
        public partial string MaximumLength { get; set; }

        [NotifyProperty]
        public partial string NumberMinimum { get; set; }

        [NotifyProperty]
        public partial string NumberMaximum { get; set; }

        [NotifyProperty]
        public partial string NumberStep { get; set; }

        [NotifyProperty]
        public partial string Size { get; set; }

        [NotifyProperty]
        public partial string Title { get; set; }

        /// <summary>
        /// Specified (when true) that spelling correction (auto etc.) should be disabled.
        /// </summary>
        public bool DisableAuto { get; set; }

        /// <summary>
        /// True only while CaptureControlValue assigns Text; ReflectContent checks it so the input
        /// isn't overwritten with the value that was just read from it.
        /// </summary>
        private bool _updating;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TextInputControl()
        {
            // DisableAuto is not a notify property and is read only by ReflectAttributes, so a
            // change to it takes effect at the next RenderComplete.
            IsEnabled = true;
            DisableAuto = false;
        }

        /// <summary>
        /// Run when rendering is complete.
        /// </summary>
        protected override void RenderComplete()
        {
            // ReflectAttributes uses Input without a null check, so this must only run once the
            // template has produced the input element; attributes come first, then the value, then
            // the enabled state.
            base.RenderComplete();

            Trace("@RenderComplete ...");

            // reflect and register attributes...
            ReflectAttributes();

            // reflect content...
            ReflectContent();

            // reflect enablement...
            ReflectEnabledState();
        }

        /// <summary>
        /// Run when properties are changed.
        /// </summary>
        /// <param name="name"></param>
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // Text changes are pushed into the input, except while CaptureControlValue is itself
            // the source of the change.
            if (name == "Text")
            {
                // update content...
                Trace("Text := " + Text);
                ReflectContent();
            }
            else
            {
                if (name == "DataContext")
                {
                    Trace("DC := " + DataContext);
                }
                else
                {
                    // These attributes are applied only in ReflectAttributes, so the control is
                    // invalidated rather than patched, whereas IsEnabled and IsReadOnly are
                    // written straight onto the existing element.
                    if (name == "ClassName")
                    {
                        Invalidate();
                    }
                    else if (name == "AutoComplete")
                    {
                        Invalidate();
                    }
                    else if (name == "NumberStep" || name == "NumberMinimum" || name == "NumberMaximum")
                    {
                        Invalidate();
                    }
                    else if (name == "IsEnabled" || name == "IsReadOnly")
                    {
                        ReflectEnabledState();
                    }
                }
            }
        }

        /// <summary>
        /// Run when a key is released.
        /// </summary>
        /// <param name="e"></param>
        private void OnKeyUp(KeyboardEvent e)
        {
            Trace("@OnKeyUp ...");
            // Escape empties the input, and the capture below then turns the empty value into a
            // null Text; e.g. Text "abc" becomes null.
            if (e.key == "Escape")
            {
                Input.value = null;
            }
            CaptureControlValue();
        }

        /// <summary>
        /// Run when the value changes.
        /// </summary>
        protected void OnChange()
        {
            Trace("@OnChange  ...");
            CaptureControlValue();
        }

        /// <summary>
        /// Reflect attributes.
        /// </summary>
        private void ReflectAttributes()
        {
            // Null or empty properties are skipped, so an unset value leaves what the template put
            // on the element.
            if (ClassName.IsEmptyString() == false)
            {
                Input.SetClassName(ClassName);
            }

            if (MinimumLength.IsEmptyString() == false)
            {
                ApplyAttribute("minlength", MinimumLength);
            }

            if (MaximumLength.IsEmptyString() == false)
            {
                ApplyAttribute("maxlength", MaximumLength);
            }

            if (Size.IsEmptyString() == false)
            {
                ApplyAttribute("size", Size);
            }

            if (TextAlignment.IsEmptyString() == false)
            {
                Input.style.setProperty("text-align", TextAlignment);
            }
            else
            {
                Input.style.removeProperty("text-align");
            }

            // Set the input type...
            if (IsNumber == true)
            {
                // The template declares type='text'; only this switch makes the min, max and step
                // attributes below meaningful, since browsers ignore them on plain text inputs.
                Input.setAttribute("type", "number");
            }
            else
            {
                Input.setAttribute("type", "text");
            }

            // apply general attributes...
            ApplyAttribute("min", NumberMinimum);
            ApplyAttribute("max", NumberMaximum);
            ApplyAttribute("step", NumberStep);

            // These attributes are only added, never removed, here.
            if (DisableAuto == true)
            {
                ApplyAttribute("autocapitalize", "none");
                ApplyAttribute("autocorrect", "none");
            }

            // apply autocomplete...
            ReflectAutoComplete();
        }

        private void ReflectAutoComplete()
        {
            // Without an AutoComplete value the browser's autocomplete is turned off explicitly
            // rather than left at its default.
            if (AutoComplete.IsEmptyString() == false)
            {
                Input.setAttribute("autocomplete", AutoComplete);
            }
            else
            {
                Input.setAttribute("autocomplete", "off");
            }
        }

        /// <summary>
        /// Reflects the content value.
        /// </summary>
        private void ReflectContent()
        {
            // Input can be null before rendering, when a Text change arrives early; RenderComplete
            // reflects the value later.
            if (_updating == false && Input != null)
            {
                Input.value = Text;
            }
        }

        private void ReflectEnabledState()
        {
            if (Input != null)
            {
                // readonly is separate from disabled: a read-only input still shows its value and
                // takes focus but cannot be edited.
                Input.disabled = !IsEnabled;
                if (IsReadOnly == true)
                {
                    Input.setAttribute("readonly", "");
                }
                else
                {
                    Input.removeAttribute("readonly");
                }
            }
        }

        /// <summary>
        /// Captures the control value.
        /// </summary>
        private void CaptureControlValue()
        {
            try
            {
                if (Input != null)
                {
                    // Set before Text is assigned so the property change it raises skips
                    // ReflectContent.
                    _updating = true;
                    string value = Input.value;
                    // An empty box maps to null rather than "". The comparison then skips
                    // unchanged values, e.g. when oninput and onchange both fire for the same
                    // edit, the second finds Text already equal.
                    if (value.IsEmptyString() == true) value = null;
                    if (Text != value)
                    {
                        Text = value;
                    }
                }
            }
            finally
            {
                // Cleared in finally so that a throwing change handler can't leave _updating
                // stuck, which would stop every later Text change from reaching the input.
                _updating = false;
            }
        }

    }
}
