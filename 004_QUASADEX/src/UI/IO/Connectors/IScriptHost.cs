/*
 * Posts request text for an int result and pulls string responses by int index.
 */
namespace QUASADEX.UI.IO.Connectors
{
	interface IScriptHost
	{
		string Configuration(string arg);
		int PostRequest(string text, string format);
		string PullResponse(int index, string format = null);
	}
}
