/*
 * Turns elements with class "expander" into collapsible sections. The first child element acts as
 * the header and gets an injected button container holding an ExpanderButtonControl; every later
 * child element is shown or hidden through its display style. The control is stored on the element
 * as a JavaScript property. The expanded state is saved in sessionStorage under the element's id
 * and restored the first time the element is set up. Expanding for the URL fragment walks up from
 * the target element and forces every enclosing expander open.
 */
using DORSANIA.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System;
using DORSANIA.Controls;
using System.Collections.Generic;
using DORSANIA.Selectors;
using static CS2JS.JavaScript.RTE;

namespace DORSANIA.Decorators
{
    [CssStyle("button-container", @"
        user-select: none;
        cursor: pointer;
    ")]
    [CssStyle("button", @"
        user-select: none;
        cursor: pointer;
        color: gray;
    ")]
    public class ExpanderDecorator : ResourceDecorator, IDecoratorSelector
    {
        /// <summary>
        /// Static, so it is shared by all instances; it holds the last element highlighted for a
        /// fragment, so the same target is not marked twice.
        /// </summary>
        private static Element _highlight = null;

        public ExpanderDecorator()
        {
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            // The marker attribute makes each element go through ApplyToElement only once from
            // this path.
            if (false == e.hasAttribute("f2657-03"))
            {
                e.setAttribute("f2657-03", "");

                ApplyToElement((HTMLElement)e, false);
            }
            return NodeEnumerationResult.Continue;
        }

        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var r = new List<ElementSelector>();
            r.Add(new ClassElementSelector("expander"));
            return r;
        }

        /// <summary>
        /// Opens the expanders around the element named by the current URL fragment.
        /// </summary>
        void BrowserLoaded()
        {
            Trace("received load event ...");

            ExpandFragment();
        }

        /// <summary>
        /// True only when e has at least two child elements, the header plus some body. A header
        /// with one paragraph gives true; a header alone gives false. Text nodes are not counted.
        /// </summary>
        private bool HasExpandableContent(HTMLElement e)
        {
            bool ret = false;
            int count = 0;

            foreach (var item in e.childNodes)
            {
                if (item.nodeType == NodeType.Element)
                {
                    count++;

                    if (count > 1)
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true when it sets the expander up, or when forced on an expander that is already
        /// set up. The header's data-expander-state attribute marks an expander as set up.
        /// </summary>
        private bool ApplyToElement(HTMLElement e, bool forcexpand)
        {
            Document doc = e.ownerDocument;
            bool isexpanded = false;
            var hasexpandablecontent = HasExpandableContent(e);

            var header = e.GetChildElement(0);
            var state = header.getAttribute("data-expander-state");
            if (state == null)
            {
                #region inject expander button container element

                Element btncontainer = doc.createElement("span");
                // The container is appended first and then moved by insertBefore below, depending
                // on which side the button goes.
                header.appendChild(btncontainer);

                #endregion

                #region create expander button control logic

                var control = new ExpanderButtonControl();
                control.IsVisible = hasexpandablecontent;

                // Stored on the element so that GetControl can later find the control from the
                // element alone.
                e.WriteObjectProperty("_c2093_07", control);

                var btnStyle = "";
                if (e.HasClassName("expander-right"))
                {
                    btncontainer.setAttribute("class", "ExpanderButtonContainer ExpanderButtonRight");
                    btncontainer.setAttribute("style", "padding-left: 3px; " + btnStyle);

                    // insertBefore with null as the reference node appends, placing the button
                    // after the header content.
                    header.insertBefore(btncontainer, null);
                }
                else
                {
                    btncontainer.setAttribute("class", "ExpanderButtonContainer ExpanderButtonLeft");
                    btncontainer.setAttribute("style", "padding-right: 3px; " + btnStyle);

                    // Inserted before the first child, so the button comes before the header text.
                    header.insertBefore(btncontainer, header.firstChild);
                }

                header.setAttribute("data-expander-state", "1");
                if (header.tagName == H1Tag)
                {
                    header.SetClassName("ExpanderHeader");
                }

                // The handler closes over e, so each button toggles only its own section and
                // updates sessionStorage through Show.
                control.ExpandedStateChanged += (sender, ev) => {
                    if (sender is ExpanderButtonControl ctrl)
                    {
                        Show(e, ctrl.IsExpanded);
                    }
                };

                #endregion

                #region update state based on persisted attributes, now and for the future

                // The "expanded" class sets the start state, and a stored "1" can only turn it on.
                // An element without the class but with "1" stored opens; a stored state cannot
                // collapse an element that has the class.
                isexpanded = e.HasClassName("expanded");

                var id = e.getAttribute(Attr.ID);
                if (false == id.IsEmptyString())
                {
                    var persisted = window.sessionStorage.getItem(id);
                    switch (persisted)
                    {
                        case "1": isexpanded = true; break;
                    }
                }

                control.IsExpanded = isexpanded;
                // The zero delay runs the measurement after the current task, once the header's
                // computed style can be read.
                window.setTimeout(() => MeasureTextSize(e, header), 0);

                #endregion

                #region hook expander button element and update state

                // Applies the start state to the body children before the button control is
                // attached.
                UpdateVisualState(e);
                control.Parent = btncontainer;

                #endregion

                return true;
            }
            else
            {
                // Forcing only acts on an expander that is already set up; an element that is not
                // set up yet takes the normal path above and uses its class and stored state
                // instead.
                if(forcexpand)
                {
                    var ctrl = GetControl(e);
                    if(null != ctrl)
                    {
                        ctrl.IsExpanded = true;
                        Show(e, ctrl.IsExpanded);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private ExpanderButtonControl GetControl(Element e)
        {
            return e.ReadObjectProperty("_c2093_07") as ExpanderButtonControl;
        }

        private void UpdateVisualState(HTMLElement e)
        {
            var control = GetControl(e);
            if (null != control)
            {
                Show(e, control.IsExpanded);
            }
            else
            {
                Trace("W2093-08: no expander button control associated.");
            }
        }

        /// <summary>
        /// Makes the button a square the size of the header's computed font: a value of 8 is raised
        /// to 10, and 13.2 rounds up to 14.
        /// </summary>
        private void MeasureTextSize(Element e, Element header)
        {
            var control = GetControl(e);

            var s = window.getComputedStyle(header, null).fontSize;
            var sz = s.ConvertToDouble();

            if (sz < 10) sz = 10;
            sz = Math.Ceiling(sz);

            Trace("set button height " + sz + "px ...");

            control.Height = sz;
            control.Width = sz;
        }

        /// <summary>
        /// Skips the first child element (the header) and sets display to block or none on the
        /// rest. For elements with an id, it writes "1" to sessionStorage when shown and removes
        /// the entry when hidden.
        /// </summary>
        static void Show(Element e, bool show)
        {
            int j = 0;

            foreach (var item in e.childNodes)
            {
                if (item.nodeType == NodeType.Element)
                {
                    if (0 < j++)
                    {
                        HTMLElement element = (HTMLElement)item;
                        element.style.setProperty("display", show ? "block" : "none");
                    }
                }
            }

            if (false == e.id.IsEmptyString())
            {
                if (show)
                {
                    window.sessionStorage.setItem(e.id, "1");
                }
                else
                {
                    window.sessionStorage.removeItem(e.id);
                }
            }
        }

        void ExpandFragment()
        {
            // location.hash includes the leading "#", which is stripped before the id is looked
            // up.
            var id = window.location.hash;
            if (null != id)
            {
                if (ExpandElementByID(id.StartsWith("#") ? id.Substring(1) : id))
                {
                    Trace("redoing hash ...");
                    // When any expander was opened, the same hash is assigned again after 100 ms,
                    // once the expanded content is displayed.
                    window.setTimeout(() =>
                    {
                        window.location.hash = id;
                    }, 100);
                }
            }
        }

        bool ExpandElementByID(string id)
        {
            HTMLElement e;
            Document d = document;

            bool ret = false;

            e = (HTMLElement)d.getElementById(id);
            if (null == e)
            {
                Trace("at [ExpandElementByID] " + id + " -> not found.");
                return false;
            }

            var target = e;

            // Walks from the target itself up through every ancestor, so nested expanders all
            // open; ret is true if any of them returned true.
            while (null != e)
            {
                if (e.HasClassName("expander"))
                {
                    if (ApplyToElement(e, true))
                    {
                        ret = true;
                    }
                }

                e = (HTMLElement)e.parentElement;
            }

            // Only the latest target gets FragmentHighlight added; earlier targets keep the class.
            if (target != _highlight)
            {
                _highlight = target;
                target.SetClassName("FragmentHighlight");
            }

            return ret;
        }

        /// <summary>
        /// Registers the same two styles that the CssStyle attributes on this class describe, as
        /// keyed Style resources.
        /// </summary>
        protected override void InitializeComponent(IResourceDictionary d)
        {
            base.InitializeComponent(d);

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    Key = "button-container"
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new Styles.ElementaryStyle("user-select", "none"))
                    .WithStyle(new Styles.ElementaryStyle("cursor", "pointer"))
            );

            d.AddResource(
                new ResourceIdentifier
                {
                    Kind = ResourceKind.Style,
                    Key = "button"
                },
                StyleFactory.CreateCombinedStyle()
                    .WithStyle(new Styles.ElementaryStyle("user-select", "none"))
                    .WithStyle(new Styles.ElementaryStyle("cursor", "pointer"))
                    .WithStyle(new Styles.ElementaryStyle("color", "gray"))
            );
        }
    }
}
