/*
 * Builds a ContextMenu from a list of descriptor objects, placed at the page position of the open
 * command and owned by the parent of its owner. LoadMenu handles each item by its runtime type.
 * Command descriptors become menu items through AddCommand, separators are copied, and command
 * lists recurse into LoadMenu as nested submenus, so nested menus get the same owner and
 * coordinates. An entry that is unknown, unsupported or fails to build is reported with
 * console.warn and left out, so the rest of the menu is still built.
 */
using System;
using System.Collections.Generic;
using CS2JS;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Model;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.CSS;
using CS2JS.JavaScript.HTML;
using static CS2JS.JavaScript.RTE;
using QUASADEX.Interfaces;
using DORSANIA.Commands;
using QUASADEX.Language.Syntax;
using QUASADEX.Commands.Workspace;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Errors;



namespace QUASADEX.UI
    {
    public class ContextMenuLoader
        {
        /// <summary>
        /// Gives the owner and page coordinates to every menu built, nested ones included.
        /// </summary>
        protected ContextMenuOpenCommand MenuOpen { get; private set; }

        public ContextMenuLoader(ContextMenuOpenCommand menuopen)
            {
            MenuOpen = menuopen;
            }

        protected void Warning(string message)
            {
            console.warn(message);
            }

        public ContextMenu LoadMenu(List<object> list)
            {
            var result = new ContextMenu();
            // Null when the open command has no owner, because the conditional access stops at
            // Owner.
            result.Owner = MenuOpen.Owner?.Parent;
            result.PageX = MenuOpen.PageX;
            result.PageY = MenuOpen.PageY;

            foreach (var item in list)
                { 
                if (item is ActionCommandDescriptor ad)
                    {
                    AddCommand(result, ad);
                    continue;
                    }

                if (item is ActionMenuSeparator sep)
                    {
                    result.Items.Add(new MenuSeparator());
                    continue;
                    }

                if (item is ActionMenuCommandList cl)
                    {
                    AddSubMenu(result, cl);
                    continue;
                    }
                
                // Items of any other type are dropped after a warning, and the loop goes on.
                Warning($"W3767-02: context menu item [{item}] was not used.");
                }
            
            return result;
            }

        private void AddSubMenu(ContextMenu result, ActionMenuCommandList cl)
            {
            // A command list whose Items is null adds nothing and gives no warning.
            if (cl.Items != null)
                {
                var item = new MenuItem();
                item.Header = cl.Header;
                item.Menu = LoadMenu(cl.Items);
                // Set after the recursive call, so the nested menu is first built like a top-level
                // one and then flagged.
                item.Menu.IsNested = true;
                result.Items.Add(item);
                }
            }

        private void AddCommand(ContextMenu result, ActionCommandDescriptor ad)
            {
            try 
                {
                // Substring(7) removes the seven-character prefix, so "action:X" names type X. The
                // created object becomes the command, and the descriptor's "parameter" entry
                // becomes its parameter.
                if (ad.Text.StartsWith("action:")) 
                    {
                    var t = Utility.FindType(ad.Text.Substring(7));
                    var p = ExtractActionParameter(ad, "parameter");

                    result.Items.Add(new MenuItem() 
                        { 
                            Header = ad.Header,
                            Command = Activator.CreateInstance(t),
                            CommandParameter = p
                        });
                    }
                else if (ad.Text.StartsWith("model:")) 
                    {
                    // "model:" is six characters long, so "model:X" gives a model type reference
                    // of X.
                    var c = new NavigateToModelUICommand() 
                        {
                        ModelTypeReference = ad.Text.Substring(6)
                        };

                    if (ad.Parameters != null)
                        {
                        foreach (var kvp in ad.Parameters)
                            {
                            // The loop keeps the command that WithParameter returns and uses it
                            // for the next pair.
                            c = c.WithParameter(kvp.Key, kvp.Value);
                            }
                        }

                    result.Items.Add(new MenuItem() { Header = ad.Header, Command = c });
                    }
                else 
                    {
                    Warning($"W3767-05: action command '{ad.Text}' was not supported.");
                    }
                }
            catch (Exception x)
                {
                // An exception from any step ends up here, including one from a type that cannot
                // be found or created, and the item is left out.
                Warning($"W3866-11: action command '{ad.Text}' initialization failed: {x}");
                }
            }

        private object ExtractActionParameter(ActionCommandDescriptor ad, string key)
            {
            // Returns null when there are no parameters or no entry matches. The loop does not
            // stop at a match, so if a key is repeated the last value wins.
            object result = null;
            if (ad.Parameters != null)
                {
                foreach (var p in ad.Parameters)
                    {
                    if (p.Key == key)
                        {
                        result = p.Value;
                        }
                    }
                }
    
            return result;
            }
        }
    }
