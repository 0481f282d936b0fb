/*
 * Sets up the HTML rendering attribute family: an abstract base with no data, one subclass that
 * stores an attribute name given to its constructor, and a cell-link marker for properties and
 * fields that stores the name of a reference property.
 */
using System;

namespace QUASADEX.Attributes.HTML
{
   public class HtmlAttributeRenderingAttribute : HtmlRenderingAttribute
   {
      private readonly string _name;

      public string Name => _name;

      public HtmlAttributeRenderingAttribute(string name)
      {
         _name = name;
      }
   }

   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
   public class HtmlCellLinkAttribute : HtmlRenderingAttribute
   {
      public string ReferencePropertyName { get; private set; }

      public HtmlCellLinkAttribute(string referencepropertyname)
      {
         ReferencePropertyName = referencepropertyname;
      }
   }

   public abstract class HtmlRenderingAttribute : Attribute
   {
      public HtmlRenderingAttribute()
      {
      }
   }
}
