using CS2JS.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CS2JS.DotNet
{
    public static class JsonCommandSerializer
    {
        /// <summary>
        /// Every object whose type is not implied by its slot carries its type name, so the other side
        /// reads back the same classes; public fields and properties, numeric enums, members marked
        /// SerializationExclude left out.
        /// </summary>
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = new ExcludingContractResolver()
        };

        class ExcludingContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Ignored |= member.IsDefined(typeof(QUASADEX.Attributes.SerializationExcludeAttribute), true);
                return p;
            }
        }

        [JavaScript("JsonCommandSerializer_Serialize.js")]
        public static string Serialize(object command)
        {
            return JsonConvert.SerializeObject(command, typeof(object), Settings);
        }

        [JavaScript("JsonCommandSerializer_Deserialize.js")]
        public static object Deserialize(string value)
        {
            // As in the script, no text (e.g. a history entry without state) reads as null.
            return value == null ? null : JsonConvert.DeserializeObject(value, Settings);
        }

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
