/*
 * A plain reference to a publication, with its identifier, relation, icon and repository location
 * held in public fields.
 */
namespace DORLERIA.Publications.Data
{
    public class PublicationReference
    {
        public string IconRID;
        public string PublicationIdentifier;
        public string Relation;
        public string RepositoryLocation;

        public PublicationReference()
        {
        }

        /// <summary>
        /// Sets only the identifier and the relation; IconRID and RepositoryLocation stay null.
        /// </summary>
        public PublicationReference( string uri, string relation )
        {
            PublicationIdentifier = uri;
            Relation = relation;
        }
    }
}
