/*
 * Declares a dialog content control that adds nothing of its own to ChatDialogContentControl.
 */
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using DORSANIA.Attributes;
using Applications.Chat.Data;
using DORSANIA;

namespace Applications.Chat.Controls
{
    internal class DeleteControl : ChatDialogContentControl
    {

    }
}
