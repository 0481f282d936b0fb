/*
 * Wraps a native password input and mirrors its length into Text as asterisks, so bindings see how
 * much was typed but not the value. After rendering it listens for keyup and change, applies
 * AutoComplete, and refreshes Text. The plain value is read straight from the input. While the
 * input stays empty, UpdateText keeps checking on a timer for a limited number of rounds.
 */
using CS2JS;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <input class='PasswordInputControl' type='password' name='input' />
    ")]
    public partial class PasswordInputControl
        : InputControl
        , IPasswordSource
    {
        [NotifyProperty]
        public partial string Text
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial string AutoComplete
        {
            get;
            set;
        }

        /// <summary>
        /// Counts the calls that found an empty input, including keyups on an empty field; it is
        /// never reset.
        /// </summary>
        int _initpoll = 0;

        public PasswordInputControl()
        {
        }


        protected override void RenderComplete()
        {
            base.RenderComplete();

            Input.addEventListener<KeyboardEvent>("keyup", OnKeyUp);
            Input.addEventListener<Event>("change", OnChange);

            if (!Utility.IsEmptyString(AutoComplete))
            {
                Input.setAttribute("autocomplete", AutoComplete);
            }

            UpdateText();
        }

        public string GetPasswordPlain()
        {
            string text = null;

            // Returns null before the input exists.
            if (Input != null)
            {
                text = Input.value;
            }

            return text;
        }

        public void ClearPassword()
        {
            if (Input != null)
            {
                Input.value = "";
            }

            Text = "";
        }

        void OnKeyUp(KeyboardEvent e)
        {
            Trace("OnKeyUp ...");

            UpdateText();
        }

        void OnChange(Event e)
        {
            Trace("OnChange ...");

            UpdateText();
        }

        void UpdateText()
        {
            if (Input != null)
            {
                Trace("UpdateText (" + Input.value.Length + ") ...");

                string text = "";
                int l = Input.value.Length;
                for (int i = 0; i < l; i++)
                {
                    text = text + "*";
                }

                if (Text != text)
                {
                    Text = text;
                }

                // Trace: the first empty check sets the counter to 1 and schedules another in 200
                // ms; the checks that bring it to 1 through 4 each schedule one more, and the
                // fifth empty check stops the polling.
                if (l == 0)
                {
                    _initpoll++;

                    if (_initpoll < 5)
                    {
                        RTE.window.setTimeout(() => UpdateText(), 200);
                    }
                }
            }
            else
            {
                Trace("UpdateText <null> ...");

                // Text is null, not empty, while there is no input element.
                Text = null;
            }
        }
    }
}
