/*
 * Turns elements matched by the actionlink class selector into clickable command links. On the
 * first visit it resolves the type named by the command attribute and creates one instance of it.
 * Every click then routes that instance, with the parameter attribute, through CommandManager, and
 * any Hyperlink control style found for the element is applied. Failures are logged as warnings
 * rather than thrown.
 */
using DORSANIA.Commands;
using DORSANIA.Controls;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System;

namespace DORSANIA.Decorators
{
    using DORSANIA.Selectors;
    using System.Collections.Generic;

    public class ActionLinkDecorator : Decorator, IDecoratorSelector
    {
        public override NodeEnumerationResult ApplyTo(Element e)
        {
            if (e.hasAttribute("data-F2278-03") == false)
            {
                // The marker is written before the try block, so an element whose command cannot
                // be resolved is warned about once and is not retried on later passes.
                e.setAttribute("data-F2278-03", "action-link");
                try
                {
                    var commandname = e.getAttribute("command");
                    var commandtype = Utility.FindType(commandname);
                    var commandparameter = e.getAttribute("parameter");
                    var commandinstance = Activator.CreateInstance(commandtype);
                    e.addEventListener<MouseEvent>("click", (m) =>
                    {
                        CommandManager.SendRoutedCommand(e, commandinstance, commandparameter);
                    });
                    var style = ResourceManager.LookupControlStyle(e, typeof(Hyperlink));
                    if (style != null)
                        style.ApplyTo(e);
                }
                catch (Exception x)
                {
                    this.Warning("W2170-09: [" + nameof(ActionLinkDecorator) + "] could not: " + x);
                }
            }
            return NodeEnumerationResult.Continue;

        }

        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var selectors = new List<ElementSelector>();
            selectors.Add(new ClassElementSelector("actionlink"));
            return selectors;
        }
    }
}
