/*
 * Reports whether the user holds a private key, their certificate status, and whether credentials
 * can be exported or imported.
 */
using QUASADEX.Commands;


namespace Applications.Chat.Data
{
    // details of available personal security credentials

    public class CredentialStatus
    {
        public bool HasPrivateKey;
        public string UPN;
        public CertificateStatus Certificate;
        public bool CanExport;
        public bool CanImport;
        public string WorkspaceURI;
    }
}
