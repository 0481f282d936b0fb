/*
 * Keeps a typed password in a private field while the visible Text shows only one bullet per
 * character. Key handling updates the field itself: it appends printable keys and removes the last
 * character on Backspace, then rebuilds the masked text.
 */
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    public class PasswordBox
        : TextBox
        , IPasswordSource
    {
        /// <summary>
        /// The plain password; Text holds the same number of bullet characters.
        /// </summary>
        string _stext;
        
        readonly string _blindingcharacter;

        public PasswordBox()
        {
            _stext = "";
            _blindingcharacter = "•";
        }

        public bool IsPasswordEqual(PasswordBox otherbox)
        {
            // Compares the plain values of the two boxes directly.
            return _stext == otherbox._stext;
        }

        public string GetPasswordPlain()
        {
            return _stext;
        }

        protected override void OnContentKeyDown(KeyboardEvent e)
        {
            string stext;

            var changed = false;

            if (e.key == "Backspace")
            {
                if (_stext.Length > 0)
                {
                    _stext = _stext.Substring(0, _stext.Length - 1);
                    changed = true;
                }
            }
            else if (e.key.Length == 1 && (!e.ctrlKey || e.altKey) && !e.metaKey)
            {
                _stext += e.key;
                changed = true;
            }

            if (changed)
            {
                stext = "";

                // Example: a stored "abc" becomes "•••".
                for (int i = 0; i < _stext.Length; i++)
                {
                    stext += _blindingcharacter;
                }

                // Only consumed keys are stopped, so the browser never inserts the real character
                // into the field.
                e.stopPropagation();
                e.preventDefault();

                Text = stext;
            }
        }

        public void ClearPassword()
        {
            _stext = "";
            Text = "";
        }
    }
}
