/*
 * Three node enumeration outcomes; Continue is 0, the enum's default.
 */
namespace DORSANIA
{
	public enum NodeEnumerationResult
	{
		Continue,
		Skip,
		Stop,
	}
}
