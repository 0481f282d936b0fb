/*
 * Contract for querying a container for one header control's sorting state.
 */
namespace DORSANIA.Controls
{
	public interface IColumnHeaderContainer
	{
		ColumnHeaderSortingState GetColumnSortingState(ColumnHeaderControl control);
	}
}
