/*
 * Two notification commands wrap a global mouse event or key-up event. Each constructor stores the
 * same event both in the untyped Trigger inherited from Command and in a typed, get-only Event
 * property.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Commands
{
    public class GlobalMouseEventNotification : NotificationCommand
    {
        public MouseEvent Event
        {
            // The property has no setter, so the constructor is the only place that can assign it.
            get;
        } // Event

        public GlobalMouseEventNotification(MouseEvent trigger)
        {
            this.Trigger = trigger;
            this.Event  = trigger;
        } // GlobalMouseEventNotification
    } // class GlobalMouseEventNotification

    public class GlobalKeyUpEventNotification : NotificationCommand
    {
        public KeyboardEvent Event
        {
            get;
        } // Event

        public GlobalKeyUpEventNotification(KeyboardEvent trigger)
        {
            this.Trigger = trigger;
            this.Event  = trigger;
        } // GlobalKeyUpEventNotification
    } // class GlobalKeyUpEventNotification
} // namespace DORSANIA.Commands
