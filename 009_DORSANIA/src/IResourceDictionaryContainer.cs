/*
 * Contract for objects that expose an IResourceDictionary through a read-only property.
 */
namespace DORSANIA
{
	public interface IResourceDictionaryContainer
	{
		IResourceDictionary Dictionary { get; }
	}
}
