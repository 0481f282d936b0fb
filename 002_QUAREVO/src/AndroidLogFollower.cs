/*
 * Sends only each log message's header to the Android debug log, under the tag catchat.
 */
using Common;
using Common.Logging;

namespace QUAREVO;

internal class AndroidLogFollower : ILogFollower {

	public void Submit(ILogMessage log, LogMessageSubmitOptions options) {
		Android.Util.Log.Debug("catchat", log.Header);
	}
}
