/*
 * Contact details that extend the shared publication fields with name, address, phone, avatar and
 * key data. Every field carries a ColumnDescriptor so it can be laid out as a table column, and
 * UPN is the key column, shown with the contact-view descriptor.
 */
using Common;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Contact details
    /// </summary>
    public class ContactRecord : PublicationProperties
    {
        // contact

        [ColumnDescriptor("contact-view", IsKey = true)]
        public string UPN;
        [ColumnDescriptor] public string FirstName;
        [ColumnDescriptor] public string LastName;
        [ColumnDescriptor] public string EmailAddress;
        [ColumnDescriptor] public string PhoneNumber;
        [ColumnDescriptor] public string StreetAddress;
        [ColumnDescriptor] public string PostalCode;
        [ColumnDescriptor] public string Locality;
        [ColumnDescriptor] public string CountryCode;
        [ColumnDescriptor] public string AvatarURI;
        [ColumnDescriptor] public bool HasPrivateKey;
        [ColumnDescriptor] public string KeyIdentifier;
        [ColumnDescriptor] public string IsTrustedName;
    }
}
