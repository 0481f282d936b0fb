using CS2JS.Attributes;

namespace CS2JS.DotNet
{
    public static class JsonCommandSerializer
    {
        [JavaScript("JsonCommandSerializer_Serialize.js")]
        public extern static string Serialize(object command);

        [JavaScript("JsonCommandSerializer_Deserialize.js")]
        public extern static object Deserialize(string value);

        /// <summary>
        /// Serializes and then parses again, giving a plain object tree instead of a string.
        /// </summary>
        public static object EncodeUnTyped(object argument)
        {
            var s = Serialize(argument);
            var l = JavaScript.RTE.JSON.parse(s);
            return l;
        }

    }
}
