/*
 * Contract for reading a password as plain text and clearing it.
 */
namespace DORSANIA
{
	public interface IPasswordSource
	{
		string GetPasswordPlain();
		void ClearPassword();
	}
}
