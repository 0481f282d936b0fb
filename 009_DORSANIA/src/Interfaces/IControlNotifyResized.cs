/*
 * Contract for controls that are called through OnResized.
 */
namespace DORSANIA.Interfaces
{
	public interface IControlNotifyResized
	{
		void OnResized();
	}
}
