/*
 * Named value used as a model constructor parameter; NavigationHistoryManager writes each pair
 * onto a new model as a property of that name.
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
  public class NameValuePair
  {
    public string Name;
    public object Value;

    public NameValuePair(string name, object value)
    {
      Name = name;
      Value = value;
    }
  }
}
