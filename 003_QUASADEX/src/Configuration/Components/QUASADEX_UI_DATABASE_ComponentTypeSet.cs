/*
 * Lists three workspace command types in a private static readonly array, built once when the
 * class is initialized. The global:: qualifiers keep local names from shadowing those types.
 */
using System;

#pragma warning disable 109
namespace QUASADEX.Configuration.Components
{
    internal class @QUASADEX_UI_DATABASE_ComponentTypeSet
    {
        static readonly global::System.Type[] _types = new System.Type[] 
        { 
            typeof(global::QUASADEX.Commands.Workspace.ActionCommandDescriptor), 
            typeof(global::QUASADEX.Commands.Workspace.ActionMenuCommandList), 
            typeof(global::QUASADEX.Commands.Workspace.ActionMenuSeparator) 
        };
    }
}
#pragma warning restore 109
