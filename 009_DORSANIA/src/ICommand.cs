/*
 * Contract for commands that exposes a read-only IsDisabled flag.
 */
namespace DORSANIA
{
	public interface ICommand
	{
		bool IsDisabled { get; }
	}
}
