/*
 * Shows editable text with a Save button whose ActionTypeName names TextEditSaveUICommand.
 * ExecuteCommand handles that command by calling Save on the TextEditorModel DataContext. A
 * separate template named working shows only a working message.
 */
using System;
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Templates;
using DORSANIA.Styles;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Controls.Buttons;
using Applications.Chat.Commands;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <div class='.'>
            <div class='HorizontalContainer ButtonBar'>
                <div>
                    <ActionCommandButton Header='Save'
                        IsEnabled='{CanSave}'
                        ActionTypeName='TextEditSaveUICommand' />
                </div>
            </div>
            <div class='EditControlContainer'>
                <pre>
                    <HtmlEditControl Content='{Content}' />
                </pre>
            </div>
        </div>
    ")]
    [ControlTemplate("working", @"
        <div class='.'>
            {CHAT.R.Working}
        </div>
    ")]
    partial class TextEditorControl : InteractiveControl
    {
        /// <summary>
        /// The result of Save becomes the handled flag. When Save returns false, or DataContext is
        /// not a TextEditorModel, the save command falls through to base.ExecuteCommand like any
        /// other command.
        /// </summary>
        protected override bool ExecuteCommand(object command, object parameter)
        {
            Boolean handled = false;
            Models.TextEditorModel model = DataContext as Models.TextEditorModel;

            if (model != null)
            {
                if (command is TextEditSaveUICommand)
                {
                    handled = model.Save();
                }
            }
            if (!handled)
            {
                handled = base.ExecuteCommand(command, parameter);
            }
            return handled;
        }
    }
}
