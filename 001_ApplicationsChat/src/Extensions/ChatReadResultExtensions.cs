/*
 * Adds a lookup to ChatReadResult that returns the publication identifier of the first reference
 * whose relation matches exactly, or null when none matches or References is null.
 */
namespace Applications.Chat.Extensions
{
    using Data;

    public static class ChatReadResultExtensions
    {
        public static string GetReference(this ChatReadResult crr, string relation)
        {
            string r = null;
            if (crr.References != null)
            {
                foreach (var i in crr.References)
                {
                    if (i.Relation == relation)
                    {
                        r = i.PublicationIdentifier;
                        break;
                    }
                }
            }
            return r;
        }
    }
}
