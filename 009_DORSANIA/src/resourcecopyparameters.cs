/*
 * Options bundle for copying resources: a URI translator, an element filter, and a flag that turns
 * off URI adjustment.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using DORSANIA.Extensions;
using DORSANIA.Interfaces;
using DORSANIA.Templates;
using DORSANIA.Diagnostics;

namespace DORSANIA
{
  public class ResourceCopyParameters
  {
    public ITranslateURI UriTranslator;
    public ITranslateNode ElementFilter;
    public bool DisableUriAdjust;
  }
}
