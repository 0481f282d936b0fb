/*
 * Trace switch for dialogs, fixed to off.
 */
using System.Windows;

using CS2JS;

namespace Applications.Chat
{
    class UITraceFlags
    {
        public static bool Dialog { get { return false; } }
    }
}
