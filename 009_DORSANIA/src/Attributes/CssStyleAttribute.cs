/*
 * Class-level attribute carrying CSS text, optionally with a scope, a key or a control type, plus
 * the CssStyleScope enum its scope argument uses.
 */
using CS2JS.Attributes;
using System;

namespace DORSANIA.Attributes
{
	/// <summary>
	/// AllowMultiple lets one class carry several style declarations.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[GeneratorIgnore]
	public class CssStyleAttribute : Attribute
	{
		public CssStyleAttribute(string csstext)
		{
		}
		public CssStyleAttribute(CssStyleScope scope, string csstext)
		{
		}
		public CssStyleAttribute(CssStyleScope scope, string key, string csstext)
		{
		}
		public CssStyleAttribute(string key, string csstext)
		{
		}
		public CssStyleAttribute(Type controltype, string csstext)
		{
		}
		public CssStyleAttribute(Type controltype, string key, string csstext)
		{
		}
	}

	public enum CssStyleScope
	{
		/// <summary>
		/// Relative is value 0, the enum's default.
		/// </summary>
		Relative,
		Global,
	}
}
