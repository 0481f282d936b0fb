using CS2JS.Attributes;
using DORSANIA.Attributes.Abstract;
using System;

namespace DORSANIA.Attributes
{
	/// <summary>
	/// Several may be placed on one class, so each one needs its own key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[GeneratorIgnore]
	public class ControlTemplateAttribute : TemplateExtensionAttribute
	{
		/// <summary>
		/// The constructor stores nothing in the shown code, so the values live only in the
		/// attribute metadata.
		/// </summary>
		public ControlTemplateAttribute(string template)
		{
		}
		/// <summary>
		/// The key lets one class carry several named templates.
		/// </summary>
		public ControlTemplateAttribute(string key, string template)
		{
		}
		/// <summary>
		/// The kind names the markup language of the template, e.g. ControlTags.HTML.
		/// </summary>
		public ControlTemplateAttribute(string key, string kind, string template)
		{
		}
	}
}
