/*
 * Declares attributes that mark types and members for HTML rendering: a CSS class for a cell, a
 * hidden-cell flag, a repeatable pairing of an HTML attribute name with a property name, a
 * converter binding for classes and enums, and a decorator type name for classes. Each only stores
 * its constructor values, and all but the decorator derive from the rendering or converter binding
 * bases.
 */
using System;

using Common;
using QUASADEX.Attributes.HTML;

namespace QUASADEX.Attributes
{
   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
   public class HtmlCellClassAttribute : HtmlRenderingAttribute, IHtmlClassNameAttribute
   {
      public string ClassName { get; private set; }

      public HtmlCellClassAttribute(string css)
      {
         ClassName = css;
      }
   }

   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
   public class HtmlHiddenCellAttribute : HtmlRenderingAttribute
   {
   }

   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
   public class HtmlAttributePropertyCellAttribute : HtmlAttributeRenderingAttribute
   {
      public readonly string AttributeName;
      public readonly string PropertyName;

      public HtmlAttributePropertyCellAttribute(string aname, string pname) : base(aname)
      {
         // AttributeName repeats the name the base already stores as Name, so both always return
         // the same string.
         AttributeName = aname;
         PropertyName = pname;
      }
   }

   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum)]
   public class HtmlConverterAttribute : HtmlConverterBindingAttribute
   {
      public HtmlConverterAttribute()
      {
      }

      public HtmlConverterAttribute(string typename) : base(typename)
      {
      }

      public HtmlConverterAttribute(Type type) : base(type)
      {
      }
   }

   [AttributeUsage(AttributeTargets.Class)]
   public class HtmlDecoratorAttribute : Attribute
   {
      public readonly string TypeName;

      public HtmlDecoratorAttribute(string typename)
      {
         TypeName = typename;
      }
   }
}
