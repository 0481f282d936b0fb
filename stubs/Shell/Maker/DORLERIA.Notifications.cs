// Stand-in for the maker's DORLERIA.Notifications.NotificationDispatcher: hands a raised notification (such as an
// incoming link) to whoever subscribed.
using System;
using Common;

namespace DORLERIA.Notifications {
	public static class NotificationDispatcher {
		public static event Action<string, object, object> Raised;

		public static void Raise(string notification, object source, object data) {
			Log.Restraint("@Raise {0}", notification);
			Raised?.Invoke(notification, source, data);
		}
	}
}
