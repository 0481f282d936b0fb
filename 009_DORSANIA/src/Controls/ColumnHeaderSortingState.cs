/*
 * Three sorting states for a column header; none is 0, the default.
 */
namespace DORSANIA.Controls
{
	public enum ColumnHeaderSortingState
	{
		none,
		ascending,
		descending,
	}
}
