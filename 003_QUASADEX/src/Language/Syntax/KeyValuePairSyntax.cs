/*
 * Holds one key and an object value, each tagged with a serialization ordinal, 1 and 2.
 * ActionCommandDescriptor.WithParameter builds these for its Parameters list.
 */
using QUASADEX.Attributes;

namespace QUASADEX.Language.Syntax
{
    [SerializationSyntax(SyntaxIdentifier.KeyValuePairSyntax)]
    public class KeyValuePairSyntax
    {
        [SerializationSyntax(1L)]
        public string Key;
        [SerializationSyntax(2L)]
        public object Value;

        public KeyValuePairSyntax()
        {

        }

        public KeyValuePairSyntax(string key, object value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
}
