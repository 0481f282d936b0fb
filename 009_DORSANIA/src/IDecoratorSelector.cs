/*
 * Contract that yields a sequence of ElementSelector values for decorators.
 */
using System.Collections.Generic;

namespace DORSANIA
{
	public interface IDecoratorSelector
	{
		IEnumerable<ElementSelector> GetDecoratorSelectors();
	}
}
