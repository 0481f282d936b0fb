using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data.DIGID
{
    /// <summary>Represents the current status of signin to DigID in the adapter context</summary>
    public class DigidStatusResult
    {
        /// <summary>user name</summary>
        public string UserName;

        /// <summary>key identifier for the private key</summary>
        public string KeyIdentifier;

        /// <summary>URI of the service</summary>
        public string ServiceURI;

        /// <summary>true if credential is available</summary>
        public bool IsCredentialAvailable;

        /// <summary>if true, credentials are ready to go</summary>
        public bool IsPasswordRequired;

        /// <summary>if true, service was selected</summary>
        public bool IsRepositorySelected;

        /// <summary>disposition variable</summary>
        public DigidDisposition Disposition;

        /// <summary>credential source</summary>
        public CredentialSource CredentialSource;

        /// <summary>selected repository</summary>
        public string SelectedRepository;

        /// <summary>list of repository URIs</summary>
        public List<string> RepositoryURIs;

        /// <summary>list of certificates</summary>
        public List<CertificateStatus> Certificates;
    }
}
