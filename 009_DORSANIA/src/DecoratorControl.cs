/*
 * Control that leaves its parent's content in place and decorates it with its resource
 * dictionary's decoration manager, when one exists.
 */
using CS2JS.JavaScript.HTML;
using DORSANIA.Extensions;

namespace DORSANIA
{
    public class DecoratorControl : ResourceControl
    {
        protected override void Clear() { }
        protected override void Render()
        {
            AssociateWithParent();

            DecorationManager d = Dictionary.GetDecorationManager(null);
            if (d != null)
            {
                d.ApplyTo(Parent);
            }
        }
    }
}
