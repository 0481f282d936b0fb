namespace DORSANIA.Attributes
{
	/// <summary>
	/// Kinds of template markup.
	/// </summary>
	public static class ControlTags
	{
		public const string HTML = "html";
	}
}
