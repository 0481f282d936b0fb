/*
 * Repeatable class attribute for a template source, taking an optional file name; neither
 * constructor stores its argument.
 */
using CS2JS.Attributes;
using DORSANIA.Attributes.Abstract;
using System;

namespace DORSANIA.Attributes
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[GeneratorIgnore]
	public class TemplateSourceAttribute : TemplateExtensionAttribute
	{
		public TemplateSourceAttribute()
		{
		}
		public TemplateSourceAttribute(string filename)
		{
		}
	}
}
