using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Extensions;
using DORSANIA.Styles;
using DORSANIA.Templates;
using System;

namespace DORSANIA.Controls
{
    [CssStyle("wheninvalid", "background: yellow;")]
    [ControlTemplate(@"
        <div name='box' tabindex='0' class='{binding path=Class,element=this}' />
    ")]
    public partial class TextBox : LayoutControl
    {
        // private elements...
        private HTMLElement _box;
        /// <summary>
        /// True while the box shows the placeholder (or an empty span) instead of user text; user
        /// input must clear it first.
        /// </summary>
        private bool _isempty;
        /// <summary>
        /// Set during ValidateText so that UpdateText, run by the Text change, does not write the
        /// text back into the box under the caret.
        /// </summary>
        private bool _validating;
        /// <summary>
        /// Coalesces a burst of key releases into one deferred validation pass.
        /// </summary>
        private bool _validationrequested;
        /// <summary>
        /// Result of the last validation; Enter submits only when it is true, and a change of it
        /// reapplies the style.
        /// </summary>
        private bool _wasvalid;

        #region public properties...

        /// <summary>
        /// Returns the box element.
        /// </summary>
        public HTMLElement Box
        {
            get { return _box; }
        }

        /// <summary>
        /// Specifies the CSS class Name.
        /// </summary>
        [NotifyProperty]
        public partial string Class { get; set; }

        /// <summary>
        /// Specifies the text.
        /// </summary>
        [NotifyProperty]
        public partial string Text { get; set; }

        /// <summary>
        /// Specifies the content shown when the text is empty.
        /// </summary>
        [NotifyProperty]
        public partial object Placeholder { get; set; }

        /// <summary>
        /// Specifies the validation to apply to the text.
        /// </summary>
        [NotifyProperty]
        public partial object Validation { get; set; }

        #endregion

        #region lifecycle...

        /// <summary>
        /// Constructor.
        /// </summary>
        public TextBox()
        {
            // Class feeds the template's class binding, so the box gets the "TextBox" class unless
            // the property is overwritten.
            Verbose = false;
            Class = "TextBox";
        }

        #endregion

        #region rendering and action...

        protected override void Render()
        {
            base.Render();

            // register and configure the box element...
            _box = (HTMLElement) GetElement("box");
            // The box is an editable div, not an input, so the text is read back through
            // innerText.
            _box.contentEditable = "true";
            _box.addEventListener<KeyboardEvent>("keydown", OnKeyDown);
            _box.addEventListener<KeyboardEvent>("keyup", OnKeyUp);
            _box.addEventListener("focus", OnFocus);
            _box.addEventListener("blur", OnBlur);
            _box.addEventListener<ClipboardEvent>("paste", OnPaste);
            // Syncs the initial Text, placeholder and validation state once the element exists;
            // earlier property changes return early because _box is null.
            UpdateText();
        }

        /// <summary>
        /// Run when the user pasts data.
        /// </summary>
        /// <param name="e"></param>
        private void OnPaste(ClipboardEvent e)
        {
            // Get raw text for pasting...
            string text = e.clipboardData.getData("text/plain");
            // A null clipboardData would already have thrown on the getData call above, so the
            // null-conditional here has no effect.
            Trace("@OnPaste [" + e.clipboardData?.ToString() + "] text [" + text + "] ...");
            if (text.IsEmptyString() == false && _box != null)
            {
                RemovePlaceholder();
                // Tries insertText first and falls back to the paste command; either way, only the
                // plain text reaches the box.
                if (RTE.document.execCommand("insertText", false, text) == false &&
                    RTE.document.execCommand("paste", false, text) == false)
                {
                    Trace("@OnPaste was not.");
                }
                if (_validationrequested == false)
                {
                    _validationrequested = true;
                    RTE.window.setTimeout(ValidateText, 0);
                }
            }

            // stop default paste...
            e.preventDefault();
            // The default paste is always cancelled, so formatted clipboard content never lands in
            // the box, even when both commands fail.
            e.stopPropagation();
        }

        /// <summary>
        /// Run when properties change.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // act on changes...
            switch (name)
            {
                case "Text":
                case "Placeholder":
                case "Validation":
                    UpdateText();
                    break;

                case "IsEnabled":
                    OnEnabledChanged();
                    break;
            }
        }

        /// <summary>
        /// Run when the element is focused.
        /// </summary>
        private void OnFocus()
        {
            Trace("at [OnFocus].");

            // notify our parent...
            CommandManager.SendRoutedCommand(Parent, new TextBoxFocusSetNotification(), this);
        }

        /// <summary>
        /// Run when the element loses focus.
        /// </summary>
        private void OnBlur()
        {
            Trace("at [OnBlur].");

            // notify our parent...
            CommandManager.SendRoutedCommand(Parent, new TextBoxFocusBlurNotification(), this);
        }

        // Run when keys are pressed in the text area...
        private void OnKeyDown(KeyboardEvent e)
        {
            bool cancel = false;
            // Despite its name, true means a content key: one that may change the text and
            // therefore removes the placeholder.
            bool cancelled = true;
            bool submit = false;

            Trace("at [OnKeyDown] code=" + e.code + " key=" + e.key);

            // if the component is enabled...
            if (IsEnabled == true)
            {
                // respond to the key...
                switch (e.key)
                {
                    case "Enter":
                        cancel = true;
                        // Enter never inserts a line break; it submits only when the last
                        // validation passed.
                        submit = _wasvalid;
                        cancelled = false;
                        break;

                    case "Control":
                    case "Shift":
                    case "Alt":
                        cancelled = false;
                        break;

                    case "Escape":
                        cancelled = false;
                        break;

                    case "ArrowUp":
                    case "ArrowDown":
                        // Arrow up and down are suppressed, but they still count as content keys
                        // and so remove the placeholder.
                        e.preventDefault();
                        break;

                    default:
                        if (e.key == "Backspace")
                        {
                            cancelled = false;
                        }
                        break;
                }
            }
            else
            {
                // reset the box to the original value and cancel the key...
                cancelled = false;
                // A disabled box swallows every key.
                cancel = true;
            }

            // if content key...
            if (cancelled == true)
            {
                // check content...
                OnContentKeyDown(e);

                // remove placeholder...
                RemovePlaceholder();
            }

            // if triggered...
            if (cancel == true)
            {
                e.preventDefault();
                e.stopPropagation();
            }

            // if triggered...
            if (submit == true)
            {
                CommandManager.SendRoutedCommand(Parent, new FormSubmitCommand(), null);
            }
        }

        // Run when keys were released in the text area...
        private void OnKeyUp(KeyboardEvent e)
        {
            // validate text...
            if (_validationrequested == false)
            {
                _validationrequested = true;
                // Deferred with a zero timeout so that innerText already holds the typed character
                // when validation runs.
                RTE.window.setTimeout(ValidateText, 0);
            }
        }

        /// <summary>
        /// Run to apply styles.
        /// </summary>
        protected override void OnApplyStyle()
        {
            if (_box != null)
            {
                var style = Style;

                // check for default style...
                if (style == null)
                {
                    // Without an explicit style, the default style is looked up for this control
                    // type from the parent.
                    style = ResourceManager.LookupControlStyle(Parent, GetType());
                }

                // panick...
                if (style == null) throw new Exception("E2092-14: control [" + this + "] default style not found.");

                // invalid styles...
                if (_wasvalid == false && _isempty == false)
                {
                    // The "wheninvalid" style is layered over the base style only for non-empty
                    // invalid text, so an empty box with the placeholder is never highlighted.
                    style = StyleFactory.CreateStyleOverlay(ValidateDictionary().LookupStyle("wheninvalid"), style);
                }

                // apply style...
                if (style != null)
                {
                    style.ApplyTo(_box);
                }
            }
        }

        /// <summary>
        /// Run when focus is assigned to this element.
        /// </summary>
        /// <returns></returns>
        protected override bool OnFocusAssigned()
        {
            // focus on this element...
            if (_box != null)
            {
                _box.focus();
                // Places the caret after the existing text instead of at the start.
                SetCaretToEnd();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Run when enablement changes.
        /// </summary>
        private void OnEnabledChanged()
        {
            if (_box != null)
            {
                if (IsEnabled == true)
                {
                    _box.style.setProperty("color", "black");
                    // Re-enabling restores editing and keyboard focusability; disabling removes
                    // tabindex so the box drops out of tab order.
                    _box.contentEditable = "true";
                    _box.setAttribute("tabindex", "0");
                    SetCaretToEnd();
                }
                else
                {
                    _box.style.setProperty("color", "gray");
                    _box.contentEditable = "false";
                    _box.removeAttribute("tabindex");
                }
            }
        }

        /// <summary>
        /// Sets the content caret to the end of the box.
        /// </summary>
        private void SetCaretToEnd()
        {
            var range = RTE.document.createRange();
            range.selectNodeContents(_box);
            // Collapsing to the end (false) puts the caret after the last node.
            range.collapse(false);
            var selection = RTE.window.getSelection();
            selection.removeAllRanges();
            selection.addRange(range);
        }

        // Runs when keydown actions pass the common implementation...
        protected virtual void OnContentKeyDown(KeyboardEvent e)
        {
            // Hook for subclasses, called only for content keys on an enabled box.
            ;
        }

        /// <summary>
        /// Validates the user input.
        /// </summary>
        private void ValidateText()
        {
            // validate...
            if (_box == null) return;

            Trace("@ValidateText ...");
            try
            {
                _validating = true;

                RemovePlaceholder();

                string text = _box.innerText;
                // An empty box maps to a null Text, which shows the placeholder again in
                // UpdateText.
                if (text.IsEmptyString() == true) text = null;
                // Raises the Text change and so runs UpdateText with _validating set.
                Text = text;
            }
            finally
            {
                _validating = false;
                _validationrequested = false;
            }
        }

        /// <summary>
        /// Updates the text and validation message etc.
        /// </summary>
        private void UpdateText()
        {
            if (_box == null) return;

            // Validation runs on every sync; a null Text is validated as an empty string.
            var valid = DoValidation(Text);

            // sync content...
            if (_validating == true)
            {
                // During typing, the content is left alone unless the text was cleared.
                if (Text == null)
                {
                    ShowPlaceholder();
                }
            }
            else
            {
                if (Text != null)
                {
                    if (_isempty == true)
                    {
                        // Clears the placeholder before writing programmatic text.
                        _box.clearNode();
                        _isempty = false;
                    }
                    Trace("setting text: " + Text);
                    _box.textContent = Text;
                }
                else if (_isempty == false)
                {
                    ShowPlaceholder();
                }
            }

            // update styles...
            if (valid != _wasvalid)
            {
                _wasvalid = valid;
                ApplyValidationStyle();
            }

        }

        /// <summary>
        /// Updates the style when validation fails.
        /// </summary>
        private void ApplyValidationStyle()
        {
            OnApplyStyle();
        }

        /// <summary>
        /// Performs validation.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool DoValidation(string text)
        {
            bool valid;

            if (Validation == null)
            {
                valid = true;
            }
            else
            {
                if (Validation is System.Text.RegularExpressions.Regex)
                {
                    var regex = (System.Text.RegularExpressions.Regex)Validation;
                    valid = regex.IsMatch(text ?? "");
                }
                else
                {
                    // Only a Regex is supported; any other non-null Validation throws on every
                    // text update.
                    throw new NotImplementedException("E2092-05: cannot use [" + Validation + "] for validation.");
                }
            }
            return valid;
        }

        private void ShowPlaceholder()
        {
            if (_isempty == false)
            {
                _box.clearNode();

                if (Placeholder != null)
                {
                    Trace("showing placeholder ...");
                    // The placeholder can be any content, rendered through a ContentPresenter
                    // inside the box.
                    var control = new ContentPresenter();
                    control.Content = Placeholder;
                    control.Parent = _box;
                }
                else
                {
                    Trace("showing no placeholder ...");
                    var element = RTE.document.createElement("span");
                    // Without a placeholder, an empty span is shown so the box still has a node
                    // for the caret.
                    element.appendChild(RTE.document.createTextNode(""));
                    _box.appendChild(element);
                }

                _isempty = true;
            }
        }

        private void RemovePlaceholder()
        {
            if (_isempty == true)
            {
                _box.clearNode();
                _isempty = false;
                Trace("placeholder removed.");
            }
        }

        #endregion
    }
}
