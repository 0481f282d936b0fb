namespace DORSANIA.Commands
{
	/// <summary>
	/// Marks a command that a selection control absorbs instead of passing it on.
	/// </summary>
	public interface ISelectionSuppressCommand
	{
	}
}
