/*
 * Exposes an identity's qualified name, realm, key ID and an untyped certificate object.
 */
namespace QUASADEX.Interfaces
{
	public interface IIdentityReference
	{
		string QualifiedName { get; }
		string Realm { get; }
		object Certificate { get; }
		string KeyID { get; }
	}
}
