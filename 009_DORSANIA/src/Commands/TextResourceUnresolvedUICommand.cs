/*
 * Command that carries the string key of a text resource.
 */
namespace DORSANIA.Commands
{
	public class TextResourceUnresolvedUICommand : Command
	{
		public string ResourceKey;
	}
}
