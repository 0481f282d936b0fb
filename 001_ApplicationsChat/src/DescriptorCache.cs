/*
 * Fetches record set descriptors by record type through the base cache's AcquireDescriptor. It
 * passes a factory, so the ChatStatusCommand with Action "descriptor" and the type's full name is
 * built only when the base invokes it.
 */
using System;
using System.Windows;

using CS2JS;

using DORSANIA;
using DORSANIA.Commands;

using QUASADEX.Commands.Database;
using QUASADEX.UI;

using QUASADEX.UI.Models;


using Applications.Chat.Data;
using Applications.Chat.Controls;
using Applications.Chat.Models;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using Common;

namespace Applications.Chat
{
    class DescriptorCache : RecordSetDescriptorCache
    {
        public void GetDescriptor(Type recordtype
            , Action<RecordSetDescriptor> callback)
        {
            AcquireDescriptor(recordtype, () => CreateDescriptorCommand(recordtype), callback);
        }

        Object CreateDescriptorCommand(Type recordtype)
        {
            return new ChatStatusCommand() { Action = "descriptor", RecordType = recordtype.FullName };
        }
    }
}
