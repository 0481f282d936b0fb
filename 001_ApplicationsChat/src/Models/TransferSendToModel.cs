/*
 * Composes a chat message that carries a coin transfer as a text file attachment. It takes the
 * write command built by the base compose model and marks it with the CoinTransfer intent. It then
 * appends a transfer.txt attachment that holds the transfer text from Status.
 */
using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;
using System;
using System.Collections.Generic;

namespace Applications.Chat.Models
{
    internal class TransferSendToModel : MessageComposeModel
    {
        public TransferSendToModel() { }

        public TransferStatus Status { get; set; }

        /// <summary>
        /// to send it as file attachment
        /// </summary>
        /// <returns></returns>
        protected override ChatWriteCommand CreateWriteCommand()
        {
            ChatWriteCommand command = base.CreateWriteCommand();

            MessageAttachment attachment = new MessageAttachment();
            attachment.FileName = "transfer.txt";
            // Status and its Transfer must both be set before the command is built, since both are
            // dereferenced here.
            attachment.Content = Status.Transfer.TransferText;
            command.MessageIntent = "CoinTransfer";

            // Creates the attachment list when the base command left it null; otherwise it keeps
            // any existing attachments.
            command.Attachments = command.Attachments ?? new List<Object>();
            command.Attachments.Add(attachment);
            return command;
        }
    }
}
