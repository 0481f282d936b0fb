/*
 * Two-way conversion contract, each direction taking a value and a target Type.
 */
using System;

namespace DORSANIA
{
	public interface IValueConverter
	{
		object Convert(object argument, Type type);
		object ConvertBack(object argument, Type type);
	}
}
