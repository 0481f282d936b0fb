/*
 * Typed shortcuts over IResourceDictionary.LookupResource. The template and style lookups each
 * build a ResourceIdentifier from a resource kind, an optional key and, where given, a data type,
 * then cast the result to the expected class.
 */
namespace DORSANIA.Extensions
{
    using DORSANIA.Templates;
    using System;

    public static class IResourceDictionaryExtensions
    {
        public static ControlTemplate LookupControlTemplate(this IResourceDictionary d, string key = null)
        {
            // The cast passes a null result through but throws InvalidCastException if the
            // dictionary returns an object of another type under this identifier.
            return (ControlTemplate)d.LookupResource(new ResourceIdentifier { Kind = ResourceKind.ControlTemplate, Key = key });
        }

        public static DataTemplate LookupDataTemplate(this IResourceDictionary d, Type dt, string key = null)
        {
            return (DataTemplate)d.LookupResource(new ResourceIdentifier { Kind = ResourceKind.DataTemplate, Key = key, DataType = dt });
        }

        public static Style LookupStyle(this IResourceDictionary d, string key = null, Type dt = null)
        {
            return (Style)d.LookupResource(new ResourceIdentifier { Kind = ResourceKind.Style, Key = key, DataType = dt });
        }

        public static DecorationManager GetDecorationManager(this IResourceDictionary d, string key = null)
        {
            return null;
        }
    }
}
