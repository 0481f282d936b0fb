namespace Applications.Chat.Data
{
    // resource kind descriptor

    public class VoucherSchemeInfo
    {
        /// <summary>
        /// Records of this type are enumerated through VoucherSchemeInfoCollection.Schemes.
        /// </summary>
        public string SchemeURI;                // URI for a scheme kind
        public string SchemeRID;                // resource identifier for short name
    }
}
