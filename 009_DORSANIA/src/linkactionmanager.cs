/*
 * Routes link hrefs to scheme-specific handlers that decorate anchor elements. Handlers are
 * registered per scheme, with one default for hrefs that have no scheme. TryTransformHref leaves
 * standard web, mail, phone and ftp links alone and returns false for them. For other schemes it
 * returns true whenever a handler was found.
 */
using System.Collections.Generic;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using CS2JS.DotNet;
using DORSANIA.Commands;
using DORSANIA.Interfaces;

namespace DORSANIA
{
  public static class LinkActionManager
  {
    /// <summary>
    /// Used only for hrefs whose scheme comes back empty.
    /// </summary>
    private static ILinkTransformHandler _defaulthandler;

    private static Dictionary<string, ILinkTransformHandler> _handlers;

    private static Dictionary<string, ILinkTransformHandler> Handlers
    {
      get
      {
        if (_handlers == null)
          _handlers = new Dictionary<string, ILinkTransformHandler>();
        return _handlers;
      }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    static void Trace(string message)
    {
      RTE.console.log("[LinkActionManager] " + message);
    }

    static void Warning(string message) {  RTE.console.warn(message); }
    
    public static void RegisterSchemeHandler(string scheme, ILinkTransformHandler handler)
    {
      // A null scheme sets the default handler; any other scheme replaces that scheme's earlier
      // handler.
      if (scheme == null)
        _defaulthandler = handler;
      else
      {
        Handlers[scheme] = handler;
        Trace("M4155-05: scheme " + scheme + " handler [" + handler + "] registered.");
      }
    }
    
    public static bool TryTransformHref(Element e, string href)
    {
      var result = false;
      ILinkTransformHandler h = null;
      var scheme = Utility.GetURIScheme(href);
      if (Utility.IsEmptyString(scheme))
      {
        if (_defaulthandler == null)
          Warning("E2241-11: missing scheme specification: " + href);
        else
          h = _defaulthandler;
      }
      else if (scheme != "http" && scheme != "https" &&
               scheme != "tel" && scheme != "mailto" && scheme != "ftp")
      {
        // An unregistered custom scheme warns and returns false.
        if (!Handlers.TryGetValue(scheme, out h))
          Warning("E2241-10: no handler for '" + scheme + "' scheme while translating '" + href + "'.");
      }

      if (h != null)
      {
        result = h.DecorateAnchor(e, href);
        if (!result)
        {
          Warning("E2241-12: handler [" + h + "] did not decorate '" + href + "'.");
          // Once a handler was chosen, the href counts as handled even if decoration failed.
          result = true;
        }
      }

      return result;
    }
  }
}
