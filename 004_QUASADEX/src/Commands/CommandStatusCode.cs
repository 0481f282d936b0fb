/*
 * Gives command states fixed, sparse numbers from 0 to 900; the gaps between them are unused
 * values.
 */
using Common;

namespace QUASADEX.Commands
{
	[PersistedEnumValues]
	public enum CommandStatusCode
	{
		unspecified = 0,
		validated = 1,

		running = 100,

		completed = 199,

		result = 200,

		notaccepted = 403,
		notfound = 404,

		terminated = 900
	}
}
