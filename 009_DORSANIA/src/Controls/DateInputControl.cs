/*
 * Edits a date, and optionally a time, as a string in Text using native date and time inputs. When
 * Text changes from outside, it is written into the date input. When either input changes, a new
 * Text is composed from the date plus, if time is enabled and filled, a space and the time. Two
 * flags keep the two directions from feeding each other. Min and Max become the date input's min
 * and max attributes, or are removed when empty.
 */
using System;

using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Model;


namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <span class='.'>
            <span>
                <input type='date' name='input' />
            </span>
            <span isvisible='{binding element=this,path=IsTimeEnabled}'>
                <input type='time' name='time' step='600' />
            </span>
        </span>
    ")]

    public partial class DateInputControl : InputControl
    {
        /// <summary>
        /// Set while Text is being written into the input, so change events raised meanwhile are
        /// ignored.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Set while Text is being assigned from the inputs, so that assignment does not rewrite
        /// the input.
        /// </summary>
        private bool _capturing;

        [NotifyProperty]
        protected partial string Value { get; set; }
        [NotifyProperty]
        public partial string Text { get; set; }
        [NotifyProperty]
        public partial string Min { get; set; }
        [NotifyProperty]
        public partial string Max { get; set; }
        [NotifyProperty]
        public partial bool IsTimeEnabled { get; set; }

        public DateInputControl()
        {
        }
        protected override void RenderComplete()
        {
            base.RenderComplete();
            ApplyAttributes();
            UpdateControlValue();
            ((HTMLInputElement)Input).addEventListener("change", OnValueChange);

            // Both inputs share one handler because either change requires recombining date and
            // time into Text. The time input steps in 600-second increments.
            HTMLInputElement time = (HTMLInputElement)TryGetElement("time");
            if( time != null)
            {
                time.addEventListener("change", OnValueChange);
            }
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case "Text":
                    if (_capturing == false)
                    {
                        UpdateControlValue();
                    }
                    break;
                case "Min":
                case "Max":
                    ApplyAttributes();
                    break;
            }
        }
        private void ApplyAttributes()
        {
            SetLimitAttribute("min", Min);
            SetLimitAttribute("max", Max);
        }
        /// <summary>
        /// Writes a non-empty limit as an attribute, removes it when empty, and does nothing before
        /// the input exists.
        /// </summary>
        private void SetLimitAttribute(string name, string value)
        {
            if( Input != null)
            {
                if( Utility.IsEmptyString(value) == false)
                {
                    Input.setAttribute(name, value);
                }
                else
                {
                    Input.removeAttribute(name);
                }
            }
        }
        private void OnValueChange()
        {
            string text;
            if (_updating == false)
            {
                try
                {
                    _capturing = true;
                    text = Input.value;
                    HTMLInputElement time;
                    // Example: a date value YYYY-MM-DD and a time value HH:MM combine into
                    // "YYYY-MM-DD HH:MM". An empty time leaves just the date.
                    if( IsTimeEnabled && (time = (HTMLInputElement)TryGetElement("time")) != null && Utility.IsEmptyString(time.value)==false)
                    {
                        text += " " + time.value;
                    }
                    Text = text;
                }
                finally
                {
                    _capturing = false;
                }
            }
        }
        private void UpdateControlValue()
        {
            if (Input != null)
            {
                try
                {
                    _updating = true;
                    // Only the first ten characters, the date part, go into the date input; the
                    // time input is not filled from Text. An empty Text, or one starting with
                    // "000", clears the input.
                    Input.value = Utility.IsEmptyString(Text) == false && !Text.StartsWith("000") ? Utility.Substring(Text, 0, 10) : "";
                }
                finally
                {
                    _updating = false;
                }
            }
        }
    }
}
