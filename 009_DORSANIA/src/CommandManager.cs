/*
 * Delivers commands and notifications through the DOM using the objects attached to elements. A
 * routed command bubbles from the sender through its ancestors until a command target accepts it.
 * A notification goes to the controls found by a node enumeration starting at the sender, or to
 * their data contexts. Both rely on ControlManager to find the object attached to each element.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Commands;
using DORSANIA.DataBindings;
using DORSANIA.Interfaces;

namespace DORSANIA
{
    public class CommandManager
    {
        /// <summary>
        /// These switches are constants: processed commands are never logged, and unprocessed ones
        /// are always reported as warnings.
        /// </summary>
        public static bool Verbose { get { return false; } }
        public static bool ShowUnhandled { get { return true; } }
        public static bool ShowNotifications { get { return true; } }

        /// <summary>
        /// Trace and Warning exist only in DEBUG builds, so the early-exit warnings below disappear
        /// otherwise.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void Trace(string message) { RTE.console.log(message); }
        [System.Diagnostics.Conditional("DEBUG")]
        private static void Warning(string message) { RTE.console.warn(message); }

        /// <summary>
        /// Returns true as soon as one target reports that it processed the command. The sender
        /// must be non-null and in the visual tree, and the command non-null; otherwise false is
        /// returned before any target is asked.
        /// </summary>
        public static bool SendRoutedCommand(Element sender, object command, object parameter = null)
        {
            bool retval;
            string m;
            bool t = Verbose;

            if (sender == null)
            {
                Warning("M2375-23: command [" + command + "] sender was not set.");
                return false;
            }
            if (!sender.IsInVisualTree())
            {
                Warning("M2375-23: command [" + command + "] sender element not in visual tree.");
                return false;
            }
            if (command == null)
            {
                Warning("W4132-15: command parameter was not specified.");
                return false;
            }

            m = "M3580-03: [CommandManager] routed command [" + command.GetType().Name + "] processing:";
            m += "\n- command: [" + command + "]";
            m += "\n- from: " + sender.GetDOMPath();
            if (parameter != null)
            {
                m += "\n- parameter: " + parameter;
            }

            // Only Command instances get their Sender set; any other object is still routed as is.
            Command routed = command as Command;
            if (routed != null)
            {
                routed.Sender = sender;
                if (routed.UserContext != null)
                {
                    m += "\n- user-context: [" + routed.UserContext + "]";
                }
            }

            retval = false;
            // The walk starts at sender itself, so a target on the sender handles the command
            // before any ancestor. Elements without a command target are passed over.
            for (Element e = sender; retval == false && e != null; e = e.parentElement)
            {
                // if the element have no associated control, or if the control
                // is not a command target we keep on looking for a suitable one.
                // the search ends once a target processes the command.
                ICommandTarget t2 = ControlManager.GetAssociatedControl(e) as ICommandTarget;
                if (t2 != null)
                {
                    retval = t2.ExecuteRoutedCommand(command, parameter);
                    if (retval)
                    {
                        m += "\n- target [" + t2 + "] PROCESSED the command.";
                    }
                    else
                    {
                        m += "\n- target [" + t2 + "] did not process the command.";
                    }
                }
            }

            // With the constant switches, an unhandled command is logged as a warning and a
            // handled one prints nothing.
            if (!retval)
            {
                m += "\n- command was NOT processed.";
                t = ShowUnhandled && true;
            }

            if (Verbose)
            {
                t = true;
            }

            if (t)
            {
                if (retval) RTE.console.log(m); else RTE.console.warn(m);
            }
            return retval;
        }

        /// <summary>
        /// For each element with an attached Control, the control receives the notification if it
        /// implements INotificationReceiver; otherwise its DataContext does, if that implements it.
        /// After a delivery the handler returns Skip instead of Continue. Elements without a
        /// control, or whose control and data context both lack the interface, return Continue.
        /// </summary>
        public static void SendNotification(Element sender, object notification, object parameter = null)
        {
            int effects = 0;

            new NodeEnumerator().WithHandler(e =>
            {
                NodeEnumerationResult retval;
                Control c = ControlManager.GetAssociatedControl(e) as Control;
                if (c != null)
                {
                    INotificationReceiver nrcv = c as INotificationReceiver;
                    if (nrcv != null)
                    {
                        nrcv.ReceiveNotification(notification, parameter);
                        retval = NodeEnumerationResult.Skip;
                        effects += 1;
                    }
                    else
                    {
                        nrcv = c.DataContext as INotificationReceiver;
                        if (nrcv != null)
                        {
                            nrcv.ReceiveNotification(notification, parameter);
                            retval = NodeEnumerationResult.Skip;
                            effects += 1;
                        }
                        else
                        {
                            retval = NodeEnumerationResult.Continue;
                        }
                    }
                }
                else
                {
                    retval = NodeEnumerationResult.Continue;
                }
                return retval;
            }).ApplyTo(sender);
        }
    }
}
