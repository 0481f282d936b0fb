/*
 * Contract for controls offering a Focus call that reports a boolean.
 */
namespace DORSANIA
{
	public interface IControlWithFocus
	{
		bool Focus();
	}
}
