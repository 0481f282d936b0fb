/*
 * Wraps a contenteditable div whose HTML is mirrored into the Content property and which accepts
 * pasted or dropped data. Rendering attaches a keydown listener, applies the CSS class and loads
 * Content into the div. Each keystroke schedules at most one UpdateBinding 100 ms later, which
 * copies the div's HTML back into Content while _updating stops the resulting property change from
 * invalidating the control. Paste and drop both go through InsertDataTransfer, which picks the
 * highest-ranked item and sends files to an upload command and strings to InsertContent.
 * InsertContent inserts at the current selection inside the div, or appends when the selection is
 * elsewhere.
 */
#region Using Directives

using System;

using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using static CS2JS.JavaScript.RTE;

using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Interfaces;
using DORSANIA.Templates;
using Range = CS2JS.JavaScript.HTML.Range;

#endregion

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <div name='edit' class='.' ondragover='OnDragOver' ondrop='OnDrop' onpaste='OnPaste' />
    ")]
    public partial class HtmlEditControl : LayoutControl, IControlDataControl
    {
        /// <summary>
        /// Set while an UpdateBinding timer is already scheduled, so a burst of keystrokes produces
        /// a single update; UpdateBinding clears it when it finishes.
        /// </summary>
        private bool _notifypending;
        /// <summary>
        /// True only while UpdateBinding writes Content, so OnPropertyChanged does not call
        /// Invalidate for HTML that was just read from the editor itself.
        /// </summary>
        private bool _updating;

        //
        // Public properties ...
        //

        [NotifyProperty] public partial string ClassName { get; set; }
        [NotifyProperty] public partial string Content   { get; set; }

        [NotifyProperty] public partial bool Disabled    { get; set; }

        //
        // Control implementation ...
        //

        protected override void RenderComplete()
        {
            base.RenderComplete();

            Element edit = GetElement("edit");

            // Every keydown schedules a binding update; Enter is also kept from reaching parent
            // controls.
            edit.addEventListener("keydown", (KeyboardEvent e) => OnKeyDown(e));

            ApplyStyle();

            // The class is applied before the div becomes editable, and Content is loaded last, so
            // the div opens showing the bound HTML.
            edit.contentEditable = "true";
            edit.setAttribute("spellcheck", "false");
            edit.innerHTML = Content;
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
            case "Content":
                // Assignments from outside call Invalidate so the editor shows the new HTML;
                // assignments made by UpdateBinding are skipped.
                if (!_updating)
                {
                    Invalidate();
                }

                break;

            case "ClassName":
                ApplyStyle();
                break;
            }
        }

        protected override bool OnFocusAssigned()
        {
            HTMLElement edit;
            bool ret;

            // Returns true only when the edit element exists and took focus, which tells the
            // caller whether focus was placed.
            if ((edit = TryGetElement("edit") as HTMLElement) != null)
            {
                edit.focus();

                ret = true;
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        //
        // EventHandlers ...
        //

        private void OnKeyDown(KeyboardEvent e)
        {
            //
            // ---NOTE: stop event progation to avoid conflicts (i.e for
            // return key) with parent controls.
            //

            if (e.key == "Enter")
            {
                e.stopPropagation();
            }

            //
            // Notify after modifications.
            //

            if (!_notifypending)
            {
                // This is a debounce: the first keydown sets the flag and starts a 100 ms timer,
                // and later keydowns in that window do nothing. Keydown fires before the character
                // is inserted, so the delayed read sees the finished edit.
                _notifypending = true;

                window.setTimeout(() => UpdateBinding(), 100);
            }
        }

        //
        // Helpers ...
        //

        private void ApplyStyle()
        {
            HTMLElement edit;

            if ((edit = TryGetElement("edit") as HTMLElement) != null)
            {
                // The base class is always present and ClassName is appended after a space. For
                // example, "big" gives "HtmlEditControl big", while null or empty gives just
                // "HtmlEditControl".
                string classname = "HtmlEditControl";

                if (!Utility.IsEmptyString(ClassName))
                    classname += " " + ClassName;

                edit.setAttribute("class", classname);
            }
        }

        //
        // Bound default content for element 'edit' ...
        //

        public void UpdateBinding()
        {
            // Raised before Content is assigned so that OnPropertyChanged skips Invalidate for
            // this write.
            _updating = true;

            // With no Parent, Content is left as it is, but both flags are still reset below.
            if (Parent != null)
            {
                Element content = GetElement("edit");

                if (content != null)
                {
                    // Both calls are overridable hooks; by default the element passes through
                    // unchanged and its innerHTML becomes Content.
                    content = TranslateContent(content);

                    Content = ExtractHtmlText(content);
                }
                else
                {
                    Warning("W4872-01: element 'edit' was not found.");

                    Content = null;
                }
            }

            // Clearing the flag lets the next keydown schedule a new update.
            _notifypending = false;
            _updating = false;
        }

        /// <summary>
        /// Lets a subclass rewrite or substitute the edit element before its HTML is extracted; the
        /// default returns it unchanged.
        /// </summary>
        protected virtual Element TranslateContent(Element content)
        {
            return content;
        }

        protected virtual string ExtractHtmlText(Element content)
        {
            return content.innerHTML;
        }

        //
        // DataTransfer ...
        //

        protected void OnPaste(ClipboardEvent e)
        {
            Trace("@OnPaste ...");

            // Paste content is inserted by this control instead of the browser.
            InsertDataTransfer(e.clipboardData);

            // Cancelling the default paste keeps the browser from inserting the data a second
            // time, and stopping propagation keeps parent controls from handling it.
            e.preventDefault();
            e.stopPropagation();
        }

        protected void OnDragOver(DragEvent e)
        {
            e.preventDefault(); // enables drop in Chrome ...
        }

        protected void OnDrop(DragEvent e)
        {
            // The element under the pointer is used only for the verbose trace.
            Element elementAt = document.elementFromPoint(e.clientX, e.clientY);

            if (Verbose)
            {
                Trace("@OnDrop: " + e.type + " effect: " + e.dataTransfer.dropEffect + " allowed: " + e.dataTransfer.effectAllowed +
                        "\n- position: " + e.clientX + ", " + e.clientY + "\n- path: " + Utility.GetDOMPath(elementAt));

                for (int i = 0; i < e.dataTransfer.items.length; i++)
                {
                    DataTransferItem item = e.dataTransfer.items[i];

                    Trace("-) " + item.type + " " + item.kind);
                }
            }

            InsertDataTransfer(e.dataTransfer);

            // As with paste, the browser's own drop handling is cancelled after the control has
            // inserted the data.
            e.preventDefault();
            e.stopPropagation();
        }

        //
        // Common code to handle either paste or drop ...
        //

        private void InsertDataTransfer(DataTransfer dataTransfer)
        {
            DataTransfer transfer = dataTransfer;
            DataTransferItem item;

            // SelectTransferFormat returns null when no item ranks above zero, for example when
            // only an unrecognised MIME type is offered.
            if ((item = SelectTransferFormat(transfer)) != null)
            {
                Trace("selected transfer (" + item.kind + ", " + item.type + ") ...");

                switch (item.kind)
                {
                case "file":
                    // For a file item the whole transfer.files list is handed over, not only the
                    // selected item.
                    InsertFiles(transfer.files);
                    break;

                case "string":
                    // The string is read synchronously by the selected item's MIME type, then
                    // interpreted by that type.
                    InsertContent(transfer.getData(item.type), item.type);
                    break;

                default:
                    Warning("W4388-01: data transfer kind " + item.kind + " was not supported.");
                    break;
                }
            }
            else
            {
                Warning("W3488-10: no acceptable format detected.");
            }
        }

        /// <summary>
        /// Logs each file, then sends a FileUploadTrigger that carries the list through
        /// SendCommand. UploadInitiated is read right after the call, so a handler has to set it
        /// before SendCommand returns for the branch below to run.
        /// </summary>
        private void InsertFiles(FileList files)
        {
            for (int i = 0; i < files.length; i++)
            {
                File file = files[i];

                Trace("~) " + file.name + " " + file.size + " " + file.type);
            }

            //
            // Initiate upload ...
            //

            FileUploadTrigger fut = new FileUploadTrigger();

            //
            // Initiate upload commandd to containing tab control ...
            //

            fut.Files = files;

            SendCommand(fut, null);

            if (fut.UploadInitiated)
            {
                Warning("W4814-15: TODO: @InsertFiles started ...");
            }
        }

        /// <summary>
        /// text/html is parsed as markup. text/plain and every other type, including text/uri-list
        /// and image types accepted by SelectTransferFormat, are inserted as literal text.
        /// </summary>
        protected virtual void InsertContent(string text, string type)
        {
            switch (type)
            {
                case "text/html":
                Warning("R4388-02: TODO: insert HTML:\n" + text);
                InsertHtmlText(text);
                break;

                case "text/plain":
                default:
                InsertPlainText(text);
                break;
            }
        }

        private void InsertPlainText(string text)
        {
            // A text node shows any markup characters as text instead of parsing them.
            InsertNode(document.createTextNode(text));
        }

        public void InsertHtmlText(string htmltext)
        {
            // A template element parses the HTML into its inert content fragment, so scripts do
            // not run while it is parsed; inline on* handlers are stripped before the nodes go
            // live.
            HTMLTemplateElement template = (HTMLTemplateElement)document.createElement("template");

            template.innerHTML = htmltext;

            RemoveEventHandlers(template.content);

            // Inserting the fragment moves its children into the document and leaves the fragment
            // empty.
            InsertNode(template.content);
        }

        /// <summary>
        /// Walks the tree depth-first and removes, from every element, each attribute whose name
        /// starts with "on", such as onclick or onload.
        /// </summary>
        private static void RemoveEventHandlers(Node node)
        {
            for (Node n = node.firstChild; n != null; n = n.nextSibling)
            {
                if (n.nodeType == NodeType.Element)
                {
                    Element element = (Element)n;

                    // The loop runs backwards because removing an attribute shrinks the live
                    // attributes collection; a forward loop would skip the attribute that follows
                    // each removed one.
                    for (int j = element.attributes.length - 1; j >= 0; j--)
                    {
                        string name = element.attributes.item(j).nodeName;

                        if (name.StartsWith("on"))
                            element.removeAttribute(name);
                    }

                    RemoveEventHandlers(n);
                }
            }
        }

        public void InsertNode(Node node)
        {
            Selection selection = document.getSelection();

            // When there is no selection, or its anchor lies outside the edit element, the node is
            // appended to the end of the editor so it never lands elsewhere on the page.
            if (selection == null || selection.rangeCount == 0 || !GetElement("edit").contains(selection.anchorNode))
            {
                GetElement("edit").appendChild(node);
                return;
            }

            Trace("@InsertNode:\n- anchor-node:" + Utility.GetDOMPath(selection.anchorNode) + "\n- focus-node: " + Utility.GetDOMPath(selection.focusNode));

            // Only the first range is used. insertNode places the node at the range start and
            // leaves any selected content in place after it.
            Range range = selection.getRangeAt(0);

            range.insertNode(node);
        }

        //
        // SelectProposedTransferFormat ...
        //

        private DataTransferItem SelectTransferFormat(DataTransfer transfer)
        {
            int selectedtype = 0;
            DataTransferItem selectedtransfer = null;

            for (int i = 0; i < transfer.items.length; i++)
            {
                DataTransferItem item = transfer.items[i];
                int type = 0;

                if (item.kind == "file")
                {
                    type = 1;
                }
                else
                {
                    switch (item.type)
                    {
                    case "text/plain":
                        type = 1;
                        break;

                    case "text/uri-list":
                        type = 3;
                        break;

                    case "text/html":
                        type = 2;
                        break;

                    default:
                        if (item.type.StartsWith("image/")) { type = 1; }
                        break;
                    }

                    Trace("format " + item.type + " => " + type);
                }

                // With a strict comparison, ties keep the earlier item, and items scoring 0 are
                // never selected because selectedtype starts at 0.
                if (selectedtype < type)
                {
                    selectedtype = type;
                    selectedtransfer = item;
                }
            }

            return selectedtransfer;
        }
    }
}
