/*
 * Appends an inline, red-bordered span holding the message under a parent element. When a resource
 * id is supplied, it also wires a click handler that routes a TextResourceUnresolvedUICommand for
 * that key.
 */
namespace DORSANIA.Diagnostics
{
    using CS2JS.JavaScript.HTML;
    using CS2JS.JavaScript;
    using Commands;

    public static class ErrorRenderer
    {
        /// <summary>
        /// Renders an error indication below [parent]; when a resource id is given,
        /// CTRL + mouse click sends a command to edit the unresolved resource.
        /// </summary>
        public static void RenderError(Element parent, string message, string resourceid = null)
        {
            var document = parent.ownerDocument;
            var e = (HTMLElement)document.createElement("span");
            e.setAttribute("data-tag", "TextResourceUnresolved");
            e.setAttribute("title", "Unresolved Resource: Press CTRL + Mouse Click to Edit");
            e.style.setProperty("font", "9pt Arial");
            e.style.setProperty("color", "darkgray");
            e.style.setProperty("border", "1px solid red");
            e.style.setProperty("margin-top", "1px");
            e.style.setProperty("padding", "1px");
            e.style.setProperty("background", "rgba(255,0,0,0.1)");
            e.appendChild(document.createTextNode(message));
            parent.appendChild(e);
            // Without a resource id no handler is attached, so the span only displays the message.
            if (resourceid != null)
            {
                // One command object is created per rendered span and is reused for every
                // ctrl-click on it.
                var command = new TextResourceUnresolvedUICommand { ResourceKey = resourceid };
                e.addEventListener<MouseEvent>("click", (m) =>
                    {
                        // Plain clicks pass through untouched. Only ctrl-clicks send the command,
                        // and those are kept from triggering default actions or reaching ancestor
                        // handlers.
                        if (m.ctrlKey)
                        {
                            CommandManager.SendRoutedCommand(e, command);
                            m.preventDefault();
                            m.stopPropagation();
                        }
                    });
            }
        }
    }
}
