/*
 * Refers to a contact by UPN alone; the parameterless constructor leaves UPN null.
 */
using Common;


namespace Applications.Chat.Data
{
    public class ContactReference
    {
        public string UPN;

        public ContactReference() { }

        public ContactReference(string upn)
        {
            UPN = upn;
        }
    }
}
