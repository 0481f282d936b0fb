/*
 * Pairs a property name with a condition string as one filter entry, with an IsHidden flag that
 * both constructors leave false.
 */
namespace QUASADEX.Commands.Database.Parameters
{
    public class RecordSetFilterArgument
    {
        public string Property;
        public string Condition;
        public bool IsHidden;

        public RecordSetFilterArgument()
        {
            
        }

        public RecordSetFilterArgument(string property, string condition)
        {
            this.Property = property;
            this.Condition = condition;
        }
    }
}
