using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using DORSANIA.Diagnostics;

using resid = DORSANIA.ResourceIdentifier;

namespace DORSANIA
{
    /// <summary>
    /// Resolves resources by walking from an element up through its ancestors to the global
    /// dictionary.
    /// </summary>
    public static class ResourceManager
    {
        public static bool UseDistributionPoint = false;

        private static IResourceDictionary _global;
        private static string _dpuri;
        private static bool _dprequested;

        /// <summary>
        /// Resource dictionary that is used to access resources, that are not
        /// associated with a control: for example application wide resources
        /// or implicit resources.
        /// </summary>
        public static IResourceDictionary GlobalDictionary
        {
            get
            {
                return ValidateGlobalDictionary();
            }
            set
            {
                _global = value;
            }
        }

        public static DecorationManager DefaultContentDecor
        {
            get { return Application.Instance.DefaultDecorator; }
        }

        private static string DistributionPoint
        {
            get { return GetDistributionPoint(); }
        }

        /// <summary>
        /// The result is cached after the first call, even if UseDistributionPoint was still false
        /// then. Turning the flag on later leaves the cached value null.
        /// </summary>
        private static string GetDistributionPoint()
        {
            if(!_dprequested)
            {
                _dprequested = true;
                if(UseDistributionPoint)
                {
                    _dpuri = RTE.document.getMetaContent("cs2js:distribution-point");
                }
            }
            return _dpuri;
        }

        [Conditional("VERBOSE")]
        private static void Trace(string m)
        {
            RTE.console.log("[RM] " + m);
        }

        private static void Warning(string m)
        {
            RTE.console.warn("[RM] " + m);
        }

        ///////////////////////////////////////////////////////////////////////////////////

        public static IEnumerable<IResourceDictionary> GetDictionaries(Element e)
        {
            // Dictionaries are collected nearest first, so a resource on an inner control shadows
            // the same key further up.
            var dicts = new List<IResourceDictionary>();
            for(;e != null; e = e.parentElement)
            {
                var ctrl = ControlManager.GetAssociatedControl(e);
                var ui = ctrl as IResourceDictionaryContainer;
                IResourceDictionary d;
                // A control's non-null Dictionary property takes priority. Only otherwise is the
                // control itself used, if it is a dictionary.
                if (ui != null && (d = ui.Dictionary) != null)
                {
                    dicts.Add(d);
                }
                else
                {
                    var rd = ctrl as IResourceDictionary;
                    if (rd != null)
                        dicts.Add(rd);
                }
            }
            // The global dictionary always comes last, and reading it loads it on first use.
            dicts.Add(GlobalDictionary);
            return dicts;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // STYLES
        ///////////////////////////////////////////////////////////////////////////////////

        public static Style LookupClassStyle(Element e, String key)
        {
            // LookupVisualTree stops at the first non-null value of any type. If that value is not
            // a Style, the result is null even when an outer dictionary holds a Style under the
            // same key.
            var k = ResourceDictionary.MakeString(new resid { Kind = ResourceKind.Style, Key = key });
            var found = LookupVisualTree(e, k);
            return found as Style;
        }

        public static Style LookupControlStyle(Element e, Type t, String key = null)
        {
            Style found = null;
            var id = new resid { Kind = ResourceKind.Style, DataType = t, Key = key };
            var k = ResourceDictionary.MakeString(id);
            // Unlike LookupClassStyle, an entry that is not a Style is skipped and the search goes
            // on outward.
            foreach (var rd in ResourceManager.GetDictionaries(e))
            {
                found = rd.LookupResourceKey(k) as Style;
                if (found != null)
                    break;
            }
            return found;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // DATA TEMPLATES
        ///////////////////////////////////////////////////////////////////////////////////

        public static DataTemplate LookupDataTemplate(Element e, Type dt, string key = null)
        {
            DataTemplate found = null;
            // The exact type is searched in every dictionary before its base type is tried. The
            // loop ends after System.Object, when BaseType is null.
            while (found == null && null != dt)
            {
                var k = ResourceDictionary.MakeString(new resid { Kind = ResourceKind.DataTemplate, DataType = dt, Key = key });
                found = LookupVisualTree(e, k) as DataTemplate;
                dt = dt.BaseType;
            }
            return found;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // CONTROL TEMPLATES
        ///////////////////////////////////////////////////////////////////////////////////

        public static ControlTemplate LookupControlTemplate(Element e, Type controltype, string key)
        {
            ControlTemplate found = null;

            var id = new resid { Kind = ResourceKind.ControlTemplate, DataType = controltype, Key = key };

            foreach (var d in GetDictionaries(e))
            {
                // Each dictionary flattens the identifier itself through LookupResource.
                found = d.LookupResource(id) as ControlTemplate;
                if (found != null)
                    break;
            }
            return found;
        }

        //////////////////////////////////////////////////////////////////////
        // MUI
        //////////////////////////////////////////////////////////////////////

        public static bool AppendResource(Element e, string muid)
        {
            bool found = false;
            var k = ResourceDictionary.MakeString(new resid { Kind = ResourceKind.MUI, Key = muid });
            // A missing MUI leaves an error marker in the element and returns false instead of
            // throwing.
            var body = LookupVisualTree(e, k);
            if (Object.ReferenceEquals(body, null))
            {
                Warning("W2103-20: MUI resource {"+muid+"} was not found.");
                ErrorRenderer.RenderError(e, "W2103-20: [" + muid + "]", muid);
            }
            else
            {
                // MUI bodies must be strings. Any other stored type makes this cast throw.
                ApplyResource(e, (string)body);
                found = true;
            }
            return found;

        }

        public static void ApplyResource(Element e, string htmltext)
        {
            Document doc = e.ownerDocument;
            // Parsing through a template element gives an inert fragment: its scripts do not run
            // while it is built.
            var template = (HTMLTemplateElement)doc.createElement("template");
            template.innerHTML = htmltext;
            CopyResource(e, template.content);
            // Decoration runs after the copy so it sees the new content.
            DefaultContentDecor.ApplyTo(e);
        }

        /// <summary>
        /// Method to copy resources from <paramref name="from"/> node
        /// (tree) into the <paramref name="to"/> element with some
        /// twists. MUIs are replaced by their text content, whereas
        /// node elements are mapped on to their counter parts. 
        /// 
        /// The final result must be render conforming HTML document
        /// that mostly replicates the input source, aside of MUI
        /// replacement (of course).
        /// 
        /// Side effect of this method is, that all element nodes are
        /// basically silently re-created - previous nodes that have been
        /// part of the resource tree are subject to garbage collection.
        /// </summary>
        /// <param name="to">Element that serves as HTML root for the resources, e.g. control element.</param>
        /// <param name="from">DOM that contains the resources, e.g. a template node.</param>
        /// <param name="nomui">Flag that is used to suppress the recursive search for embedded MUIs.</param>
        public static void CopyResource(Element to, Node from, bool nomui = false, ResourceCopyParameters p = null)
        {
            // With no parameters there is no node filter, and URI adjustment stays enabled.
            var translator = (null != p) ? p.ElementFilter : null;
            var duri = (null != p) ? p.DisableUriAdjust : false;

            if (null == from)
                throw new ArgumentException("E2368-11: resource argument required.");

            var c = from.firstChild;
            for (Node next = null; null != c; c = next)
            {
                next = c.nextSibling;
                var down = false;
                var uriattr = (string)null;
                var childnomui = nomui;
                Element element = null;

                if (null != translator)
                {
                    var original = c;
                    // The filter may replace a node. A null result skips the node, and c is
                    // restored so nextSibling still walks the source siblings.
                    c = translator.TranslateNode(c);
                    if (null == c)
                    {
                        c = original;
                        continue;
                    }
                }

                switch (c.nodeType)
                {
                    case NodeType.Element:
                        // The clone is shallow. Children are copied by the recursion below so
                        // their text also gets MUI replacement.
                        element = (Element)c.cloneNode(false);
                        //
                        // Special flag nomui: 
                        // if an element has nomui we are copying the child 
                        // elements 1:1 so that scripting, etc., however
                        // still works e.g. for syntax highlighting, code
                        // demonstration, etc.
                        // NO TEXT REPLACEMENTS, NO MUI REPLACEMENTS BELOW THAT!
                        //
                        childnomui = childnomui || element.HasClassName("nomui");
                        down = true;
                        switch (element.tagName)
                        {
                            case "STYLE":
                            case "META":
                            case "SCRIPT":
                            case "LINK":
                                // With down false the element is never appended, so these tags are
                                // dropped from the copy entirely.
                                down = false;
                                break;
                            case "CODE":
                                // rule: recursively go into elements 'A', except for code blocks
                                childnomui = true;
                                break;
                            case "A":
                                uriattr = "href";
                                break;
                            case "IMG":
                                uriattr = "src";
                                break;
                        }
                        break;
                    case NodeType.Text:
                        // Text uses the parent's nomui flag, not childnomui.
                        CopyResourceText(to, c.nodeValue, nomui);
                        break;
                    default:
                        // Comments and other node kinds are deep-copied unchanged.
                        to.appendChild(c.cloneNode(true));
                        break;
                }

                if (down)
                {
                    if (!duri)
                    {
                        // URIs are adjusted before the element is attached. The recursion reads
                        // children from c, which may be the node returned by the filter.
                        AdjustURI(element, uriattr, p);
                    }
                    to.appendChild(element);
                    CopyResource(element, c, childnomui, p);
                }
            }
        }

        private static bool AdjustURI(Element e, string aname, ResourceCopyParameters p)
        {
            var result = false;
            var uri = (string)null;
            var newuri = (string)null;

            // CASE-1: the standard case: URIs - if they are relative - are just
            // too relative to the location we are putting in new content.
            // If they fail to relate/resolve then all kinds of things might go
            // wrong and resources can't be located. In many ways a platform
            // shouldn't be required to sanitize content and exploit portability
            // issues. Unfortunately HTML is a bit brittle.

            // CASE-2: If we are not interested in having the distribution point
            // that is useful if the ResourceManager should (also) load resources
            // from additional locations. Otherwise resources need to be hosted
            // -together- with the code assemblies or ...? Think if it is really
            // required. I have just gone that path for some iterations.

            if (null != aname && (null != p || UseDistributionPoint))
            {
                uri = e.getAttribute(aname);
                if (ShouldTranslateURI(uri))
                {
                    if (null != p && null != p.UriTranslator)
                    {
                        newuri = p.UriTranslator.TranslateURI(uri);
                        if (uri != newuri)
                            result = true;
                    }
                    // The distribution point is the fallback when there is no translator or it
                    // returns the URI unchanged. Example: "img/a.png" becomes the distribution
                    // point plus "/img/a.png".
                    if (!result && UseDistributionPoint)
                    {
                        newuri = DistributionPoint + "/" + uri;
                        result = true;
                    }
                }
            }
            if (result)
            {
                e.setAttribute(aname, newuri);
            }
            return result;
        }

        private static bool ShouldTranslateURI(string uri)
        {
            var result = false;
            if (!Utility.IsEmptyString(uri))
            {
                // consistently detect absolute URIs: rule - any uri must have a colon ":" in it 
                // to be a "real" uri. that is that current browsers seem to resolve absolute URIs
                // like "file:///" or "http://" or etc. any other uri is just relative.
                var rel = !uri.Contains(":");
                if (rel)
                {
                    result = true;
                }
            }
            return result;
        }

        public static string ConvertToHtmlString(string argument)
        {
            string html;

            var div = RTE.document.createElement("div");
            CopyResourceText(div, argument, false);
            // innerText yields plain text with MUIs expanded, not markup.
            html = div.innerText;
            return html;
        }

        private static IResourceDictionary ValidateGlobalDictionary()
        {
            // Created lazily on first access unless a dictionary was assigned earlier.
            if (null == _global)
                _global = new GlobalResourceDictionary().Load();
            return _global;
        }

        private static Object LookupVisualTree(Element e, String k)
        {
            Object found = null;
            foreach (var d in ResourceManager.GetDictionaries(e))
            {
                // The first non-null value wins, whatever its type.
                found = d.LookupResourceKey(k);
                if (found != null)
                    break;
            }
            return found;
        }

        public static void CopyResourceText(Element to, string text, bool nomui)
        {
            if (nomui)
            {
                to.appendChild(to.ownerDocument.createTextNode(text));
            }
            else
            {
                foreach (var w in Utility.SplitResourceText(text))
                {
                    // A piece starting with "{" is a MUI reference. The first and last characters
                    // are stripped: "{Title}" gives "Title". Its body is parsed again through
                    // ApplyResource, so MUIs can nest.
                    if (w.StartsWith("{"))
                    {
                        AppendResource(to, w.Substring(1, w.Length-2));
                    }
                    else
                    {
                        to.appendChild(to.ownerDocument.createTextNode(w));
                    }
                }
            }
        }

    }
}
