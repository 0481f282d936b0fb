/*
 * Class-level attribute declaring a data template as template text or as a control type,
 * optionally bound to a data type and key.
 */
using CS2JS.Attributes;
using DORSANIA.Attributes.Abstract;
using System;

namespace DORSANIA.Attributes
{
	/// <summary>
	/// AllowMultiple lets one class declare several data templates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[GeneratorIgnore]
	public class DataTemplateAttribute : TemplateExtensionAttribute
	{
		public DataTemplateAttribute(string template)
		{
		}
		public DataTemplateAttribute(Type datatype, string template)
		{
		}
		public DataTemplateAttribute(Type datatype, string key, string template)
		{
		}
		public DataTemplateAttribute(Type datatype, Type controltype)
		{
		}
		public DataTemplateAttribute(Type datatype, string key, Type controltype)
		{
		}
	}
}
