using System;
using CS2JS.JavaScript;

namespace DORSANIA
{
    public static class ResourceTranslator
    {
        /// <summary>
        /// The argument is an array of [kind, key, object] entries. Only MUI is accepted. Another
        /// kind throws, and entries already processed stay added.
        /// </summary>
        public static void Apply(object argument, IResourceDictionary d)
        {
            /* for all kind of resources, add the resource to the
             * dictionary. [0] is the kind, [1] is the key, [2] the object
             */
            var map = (CS2JS.JavaScript.Array<CS2JS.JavaScript.Array<Object>>)argument;
            for (var x = 0; x < map.length; ++x)
            {
                var res = map[x]; 
                var k = (ResourceKind)Enum.Parse(typeof(ResourceKind), res[0].ToString());
                switch (k)
                {
                    case ResourceKind.MUI:
                        var id = new ResourceIdentifier { Kind = k, Key = (string)res[1] };
                        // A repeated key replaces the earlier entry.
                        d.AddResource(id, res[2]);
                        break;
                    default:
                        throw new ArgumentException("E2094-01: resource kind not supported.");
                }
            }
        }

        /// <summary>
        /// The Resource Representation, which generator produces (some code where) and
        /// the runtime interpretes. This is roughly an array of arrays. The first item
        /// is a kind, the second the key and the third for example a resource object.
        /// kinds and keys are native strings.
        /// </summary>
        private class Representation : CS2JS.JavaScript.Array<CS2JS.JavaScript.Array<Object>>
        {
        }
    }
}
