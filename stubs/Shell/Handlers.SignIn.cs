// Stands in for the shell's sign-in and identity requests of the app "chat" (jobs C01-C14): the
// contact lookup of a signed-in identity, ...
using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    public static partial class Handlers
    {
        /// <summary>
        /// The contact of a UPN: one the store holds, else one made from an identity opened here
        /// (the header shows the signed-in user through it).
        /// </summary>
        [Request("contact-lookup")]
        static object ContactLookup(ChatManifestCommand c, Session s)
        {
            return LookupContact(s, c.LogicalPath);
        }
    }
}
