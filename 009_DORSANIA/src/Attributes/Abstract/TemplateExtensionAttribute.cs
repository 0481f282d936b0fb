/*
 * Empty abstract attribute base shared by ControlTemplateAttribute, DataTemplateAttribute and
 * TemplateSourceAttribute.
 */
using System;

namespace DORSANIA.Attributes.Abstract
{
	public abstract class TemplateExtensionAttribute : Attribute
	{
	}
}
