/*
 * Builds the standard decoration manager by registering nine decorators in a fixed order through
 * AddDecoratorRule. Every new manager gets its own fresh decorator instances, so no decorator
 * object is shared between managers.
 */
using DORSANIA.Decorators;

namespace DORSANIA.Decorators
{
    /// <summary>
    /// The intersection of DORSANIA decorators that decorate content into interactive content.
    /// </summary>
    public class DefaultContentDecorationManager : DecorationManager
    {
        public DefaultContentDecorationManager()
        {
            this.AddDecoratorRule(new DecoratorBindingDecorator());
            this.AddDecoratorRule(new SectionHeaderDecorator());
            this.AddDecoratorRule(new ActionLinkDecorator());
            this.AddDecoratorRule(new ControlFactoryDecorator());
            this.AddDecoratorRule(new LinkDecorator());
            this.AddDecoratorRule(new StyleApplicationDecorator());
            this.AddDecoratorRule(new ExpanderDecorator());
            this.AddDecoratorRule(new SplitBarDecorator());
            this.AddDecoratorRule(new FrameDecorator());
        }
    }
}
