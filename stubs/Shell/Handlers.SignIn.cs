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
            if (c.LogicalPath != null && s.Store.Contacts.TryGetValue(c.LogicalPath, out var contact))
                return contact;
            if (c.LogicalPath == null || !s.Store.Identities.TryGetValue(c.LogicalPath, out var identity))
                throw new ShellRefusal($"E5106-01: contact \"{c.LogicalPath}\" is not known.");
            return new ContactRecord
            {
                UPN = identity.UserName,
                Kind = "UserManifest",
                DisplayName = identity.CommonName,
                CommonName = identity.CommonName,
                KeyIdentifier = identity.KeyID,
                HasPrivateKey = identity.HasPrivateKey,
                WorkspaceURI = identity.WorkspaceURI,
            };
        }
    }
}
