/*
 * Lets an implementer expose one read-only ClassName string.
 */
namespace QUASADEX.Attributes
{
	public interface IHtmlClassNameAttribute
	{
		string ClassName { get; }
	}
}
