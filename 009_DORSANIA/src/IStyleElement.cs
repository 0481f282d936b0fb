/*
 * Read-only property and value string pair of a style entry.
 */
namespace DORSANIA
{
	public interface IStyleElement
	{
		string Property { get; }
		string Value { get; }
	}
}
