namespace DORSANIA
{
	/// <summary>
	/// Marks a part that holds or serves resources.
	/// </summary>
	public interface IResourceComponent
	{
	}
}
