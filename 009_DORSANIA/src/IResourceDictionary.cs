/*
 * Resource lookup by string key or ResourceIdentifier, adding by ResourceIdentifier; ResourceKind
 * starts with Any, value 0.
 */
namespace DORSANIA
{
	public interface IResourceDictionary
	{
		object LookupResourceKey(string k);
		object LookupResource(ResourceIdentifier key);
		void AddResource(ResourceIdentifier key, object e);
	}

	public enum ResourceKind
	{
		Any,
		ControlTemplate,
		DataTemplate,
		Style,
		MUI,
	}
}
