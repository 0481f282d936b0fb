/*
 * Receives an untyped notification; the parameter defaults to null when omitted.
 */
namespace DORSANIA.Interfaces
{
	public interface INotificationReceiver
	{
		void ReceiveNotification(object notification, object parameter = null);
	}
}
