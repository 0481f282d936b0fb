/*
 * Gives a control a resource dictionary that is built on first access of Dictionary, tagged with
 * the type name for debugging, and filled by subclasses that override InitializeComponent.
 */
using System;
using CS2JS.JavaScript;
using DORSANIA.Interfaces;

namespace DORSANIA
{
  public abstract class ResourceControl : Control, IResourceComponent
  {
    private Lazy<IResourceDictionary> _dictionary;

    public IResourceDictionary Dictionary { get { return _dictionary.Value; } }

    public ResourceControl()
    {
      _dictionary = new Lazy<IResourceDictionary>(ValidateDictionary);
    }

    /// <summary>
    /// Builds a new dictionary on every call; only the Lazy field makes Dictionary return the same
    /// one each time.
    /// </summary>
    protected IResourceDictionary ValidateDictionary()
    {
      var d = new ResourceDictionary();
      d.DebugTag = GetType().Name;
      InitializeComponent(d);
      return d;
    }

    protected virtual void InitializeComponent(IResourceDictionary d)
    {
    }
  }
}
