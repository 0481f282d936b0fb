/*
 * Contract for data controls that exposes a parameterless UpdateBinding call.
 */
namespace DORSANIA.Interfaces
{
	public interface IControlDataControl
	{
		void UpdateBinding();
	}
}
