/*
 * Keeps small per-page settings in the browser's sessionStorage under the key "container:name".
 * The instance methods forward to the static ones with the Container given at construction. Values
 * are stored as strings. False booleans and empty strings are removed rather than stored, so
 * reading them back gives the same result as a missing entry.
 */
using CS2JS.JavaScript;

namespace DORSANIA
{
    public class SettingsManager
    {
        protected object Container { get; private set; }

        public SettingsManager(object container)
        {
            Container = container;
        }

        public void WriteBoolean(string name, bool value) => WriteBoolean(Container, name, value);
        public bool ReadBoolean(string name) => ReadBoolean(Container, name);

        public void WriteString(string name, string value) => WriteString(Container, name, value);
        public string ReadString(string name) => ReadString(Container, name);

        public void WriteInt32(string name, int value) => WriteInt32(Container, name, value);
        public int ReadInt32(string name) => ReadInt32(Container, name);

        public void Remove(string name) => Remove(Container, name);

        /// <summary>
        /// Only the exact string "1" reads as true, so a missing or foreign value is false.
        /// </summary>
        public static bool ReadBoolean(object container, string name)
        {
            return "1" == RTE.window.sessionStorage.getItem(MakeKey(container, name));
        }

        public static void WriteBoolean(object container, string name, bool value)
        {
            var k = MakeKey(container, name);
            if (value)
                RTE.window.sessionStorage.setItem(k, "1");
            else
                RTE.window.sessionStorage.removeItem(k);
        }

        /// <summary>
        /// Returns whatever getItem gives, which is null for a missing key.
        /// </summary>
        public static string ReadString(object container, string name)
        {
            var r = RTE.window.sessionStorage.getItem(MakeKey(container, name));
            return r;
        }

        public static void WriteString(object container, string name, string value)
        {
            var k = MakeKey(container, name);
            if (!Utility.IsEmptyString(value))
                RTE.window.sessionStorage.setItem(k, value);
            else
                RTE.window.sessionStorage.removeItem(k);
        }

        /// <summary>
        /// A missing or empty entry reads as 0 instead of failing to parse.
        /// </summary>
        public static int ReadInt32(object container, string name)
        {
            var r = 0;
            var s = RTE.window.sessionStorage.getItem(MakeKey(container, name));
            if (!Utility.IsEmptyString(s))
                r = Utility.ParseInt(s);
            return r;
        }

        public static void WriteInt32(object container, string name, int value)
        {
            var k = MakeKey(container, name);
            RTE.window.sessionStorage.setItem(k, value+"");
        }

        public static void Remove(object container, string name)
        {
            RTE.window.sessionStorage.removeItem(MakeKey(container, name));
        }

        /// <summary>
        /// Uses the container's string form, so a container whose ToString gives "Panel1" with name
        /// "open" yields "Panel1:open", and containers with equal strings share settings.
        /// </summary>
        private static string MakeKey(object container, string name)
        {
            return container + ":" + name;
        }

    }
}
