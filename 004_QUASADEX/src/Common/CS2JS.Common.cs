/*
 * Declares three attributes: a marker usable on anything, applied to itself, whose optional string
 * argument is not stored; a converter binding that records a converter type name; and an enum
 * marker with no data.
 */
using System;

namespace Common
{
   [GeneratorIgnore]
   [AttributeUsage(AttributeTargets.All)]
   public class GeneratorIgnoreAttribute : Attribute
   {
      public GeneratorIgnoreAttribute()
      {
      }

      public GeneratorIgnoreAttribute(string fileref)
      {
      }
   }

   [AttributeUsage(AttributeTargets.Class)]
   public class HtmlConverterBindingAttribute : Attribute
   {
      public string ConverterTypeName { get; private set; }


      public HtmlConverterBindingAttribute()
      {
      }

      public HtmlConverterBindingAttribute(string typename)
      {
         // Null, empty and whitespace names throw ArgumentException; the parameterless constructor
         // leaves ConverterTypeName null.
         if (string.IsNullOrWhiteSpace(typename))
            throw new ArgumentException($"E2332-09: type-name argument required.");
         ConverterTypeName = typename;
      }

      public HtmlConverterBindingAttribute(Type type)
      {
         ConverterTypeName = type.FullName;
      }
   }


   [AttributeUsage(AttributeTargets.Enum)]
   public class PersistedEnumValuesAttribute : Attribute
   {
      public PersistedEnumValuesAttribute()
      {
      }
   }
}
