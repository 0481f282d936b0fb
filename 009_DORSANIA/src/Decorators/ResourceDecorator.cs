/*
 * Base for decorators that own a resource dictionary. The dictionary is built on first access to
 * Dictionary as a new ResourceDictionary tagged with the type name, and the subclass's
 * InitializeComponent override fills it.
 */
using System;
using DORSANIA.Interfaces;

namespace DORSANIA.Decorators
{
    public abstract class ResourceDecorator : Decorator, IResourceDictionaryContainer, IResourceComponent
    {
        Lazy<IResourceDictionary> _dictionary;

        public IResourceDictionary Dictionary { get => _dictionary.Value; }

        public ResourceDecorator()
        {
            // Lazy puts off InitializeComponent until first use, so the subclass override does not
            // run from inside this base constructor.
            _dictionary = new Lazy<IResourceDictionary>(ValidateDictionary);
        }

        protected IResourceDictionary ValidateDictionary()
        {
            ResourceDictionary d = new ResourceDictionary();

            d.DebugTag = GetType().Name;

            InitializeComponent(d);

            return d;
        }

        protected IResourceDictionary GetInitializationDictionary()
        {
            return Dictionary;
        }

        protected virtual void InitializeComponent(IResourceDictionary d)
        {
        }
    }
}
