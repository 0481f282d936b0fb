/*
 * Passes a menu button's actions through ActionCommandManager.Translate before the base button
 * uses them.
 */
using System.Collections.Generic;
using QUASADEX.UI.Controls.Buttons;

namespace Applications.Chat.Controls
{
    internal class ChatMenuButtonControl : ActionsMenuButtonControl
    {
        protected override List<object> TranslateActions(List<object> actions)
        {
            return ActionCommandManager.Translate(actions);
        }
    }
}
