/*
 * Pushes values one way into a native HTML element: Read is not supported, and Write turns the
 * value into a string and hands it to ResourceManager.ApplyResource.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.DataBindings
{
    class ContentBinding : BindingBase
    {
        readonly Element _e;
        readonly int _options;

        public ContentBinding(Element e, int options)
        {
            _e = e;
            _options = options;

            Source = e;
        }

        public override object Read()
        {
            // reverse source bindings currently not supported
            throw new System.NotSupportedException();
        }

        public override void Write(object value)
        {
            // target binding of native html elements
            bool content = true;
            // Only bit 2 of the options is read; when set, the written string is treated as a
            // resource key.
            bool isresource = (_options & 2) != 0;

            string s;
            if (value == null)
            {
                // A null value clears the element by applying an empty string.
                s = "";
            }
            else
            {
                // Non-null values must already be strings; nothing here converts other types.
                s = (string)value;

                if (isresource)
                {
                    // The key is wrapped in braces, so "Title" is applied as "{Title}".
                    s = "{" + s + "}";
                    content = true;
                }
            }

            if (content)
            {
                ResourceManager.ApplyResource(_e, s);
            }
            else
            {
                _e.textContent = s;
            }
        }
    }
}
