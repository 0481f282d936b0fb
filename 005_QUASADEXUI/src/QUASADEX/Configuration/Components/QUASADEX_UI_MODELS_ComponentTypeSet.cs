/*
 * Holds a private static array of Type objects naming UI model, control, button and cache types
 * from the QUASADEX UI namespaces. The class declares no other members, and nothing in it reads
 * the array. Adding or removing a type here only changes the contents of that list.
 */
using System;

using QUASADEX.UI;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Controls.Abstract;

using Buttons = QUASADEX.UI.Controls.Buttons;

namespace QUASADEX.Configuration.Components
{
    class QUASADEX_UI_MODELS_ComponentTypeSet
    {
        /// <summary>
        /// Button types are named through the Buttons alias, and the other types through the using
        /// directives above.
        /// </summary>
        private static readonly Type[] _types = new Type[]
                {
                        typeof (InteractiveModel),
                        typeof (InteractiveStatefulModel),
                        typeof (InteractiveControl),
                        typeof (ListingModel),
                        typeof (ListingControl),
                        typeof (ContextMenuLoader),
                        typeof (ActionsMenuModel),
                        typeof (Buttons.ActionsMenuButtonControl),
                        typeof (DetailModel),
                        typeof (DetailControl),
                        typeof (Buttons.EffectuateButtonControl),
                        typeof (Buttons.CancelButtonControl),
                        typeof (Buttons.CloseButtonControl),
                        typeof (Buttons.AcceptButtonControl),
                        typeof (SelectionControl),
                        typeof (RecordSetDescriptorCache),
                        typeof (ErrorInfoControl),
                        typeof (InteractiveControl2)
                };
    }
}
