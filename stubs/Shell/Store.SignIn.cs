// Stands in for what the shell keeps for signing in besides key containers: the sign-in providers
// other than the key file (credential import, and a DigiD login page of its own that returns with
// ?flow=digid), the DigiD credentials and the exported credentials waiting to be imported.
using System.Collections.Generic;
using System.Net;
using System.Text;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    public partial class Store
    {
        /// <summary>The actions of the signed-in user's identities, offered on the workspace root.</summary>
        [WorkspaceActions("root")]
        public const string IdentityActions = "PrincipalList;PrincipalOpen;CredentialExport";

        /// <summary>DigiD credentials (key containers named by the user name) by service URI and user name.</summary>
        public readonly Dictionary<string, KeyContainer> DigidCredentials = new Dictionary<string, KeyContainer>();

        /// <summary>The keys (PKCS#12 without password) of the identities a session opened or resumed, by session and UPN.</summary>
        public readonly Dictionary<(string Session, string UPN), byte[]> OpenedKeys = new Dictionary<(string, string), byte[]>();

        /// <summary>Exported credentials by UPN: the key protected by the transfer code, and the repository exported to.</summary>
        public readonly Dictionary<string, (byte[] Content, string Repository)> CredentialTransfers = new Dictionary<string, (byte[], string)>();

        /// <summary>
        /// Offers credential import and the DigiD login, whose page (at location + "@/digid") asks for
        /// the user name and returns to the start page with the flow parameters.
        /// </summary>
        public void AddSignInProviders(string location)
        {
            var page = location + "@/digid";
            Providers.Add(new AuthenticationProvider { Key = "user-import", Method = "user-import", Header = "Import a credential (transfer code)", Logo = "&#x1F4E5;" });
            Providers.Add(new AuthenticationProvider { Key = "digid", Method = "redirect", Header = "DigiD", Logo = "&#x1F3DB;", RedirectURI = page });
            Items["/@/digid"] = new Item
            {
                ContentType = "text/html; charset=utf-8",
                Content = Encoding.UTF8.GetBytes($@"<!DOCTYPE html>
<html><head><title>DigiD</title><link rel='icon' href='data:,'></head><body>
<h1>DigiD</h1>
<form method='get' action='{WebUtility.HtmlEncode(location)}'>
<input type='hidden' name='flow' value='digid'><input type='hidden' name='ServiceURI' value='{WebUtility.HtmlEncode(page)}'>
<label>User name <input name='UserName' autocomplete='off'></label> <button type='submit'>Log in</button>
</form></body></html>"),
            };
        }
    }
}
