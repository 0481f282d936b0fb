namespace QUASADEX.Commands.Database.Parameters
{
    /// <summary>
    /// Skip is the number of records to pass over, Top the page size; both default to 0.
    /// </summary>
    public class RecordSetPaginationParameters
    {
        /// in real implementations, property names 
        /// should be explicitly renamed to optimize
        /// data transfer - from MaxNum to Top, from 
        /// NumToSkip to Skip etc.        
        public int Skip;
        public int Top;

        public string SortingKey;
        public bool SortDescending;
    }
}
