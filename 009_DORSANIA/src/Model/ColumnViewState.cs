/*
 * Plain holder pairing a column's name with its width string.
 */
namespace DORSANIA.Model
{
    public class ColumnViewState
    {
        public string Name;
        public string Width;
    }
}
