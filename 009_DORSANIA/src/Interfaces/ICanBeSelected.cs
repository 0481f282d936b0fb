/*
 * Contract for objects that can be asked to requery their selection status.
 */
namespace DORSANIA.Interfaces
{
	public interface ICanBeSelected
	{
		void RequerySelectionStatus();
	}
}
