/*
 * Pairs an untyped record key with its ObjectState disposition; both are read through methods.
 */
namespace QUASADEX.Interfaces
{
	public interface IRecordDisposition
	{
		object GetKey();
		ObjectState GetDisposition();
	}
}
