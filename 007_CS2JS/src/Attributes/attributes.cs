/*
 * Declares two attributes with no members: one for classes, and one for properties that is itself
 * marked with GeneratorIgnoreAttribute.
 */
using System;

namespace CS2JS.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GenerateByTemplateAttribute : Attribute
    {
    }

    [GeneratorIgnoreAttribute]
    [AttributeUsage(AttributeTargets.Property)]
    public class NotifyPropertyAttribute : Attribute
    {
    }
}
