/*
 * Base for single-element selectors that PathElementSelector chains into ancestor paths.
 */
namespace DORSANIA.Selectors
{
    public abstract class SimpleElementSelector:ElementSelector
    {
    }
}
