/*
 * Contract that maps one URI string to another string.
 */
namespace DORSANIA.Interfaces
{
	public interface ITranslateURI
	{
		string TranslateURI(string argument);
	}
}
