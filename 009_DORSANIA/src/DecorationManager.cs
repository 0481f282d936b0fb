/*
 * Applies decorators to an element tree by rules. Each rule pairs an ElementSelector with a
 * Decorator. ApplyTo enumerates the elements under a root and, for each element, runs the matching
 * decorators in the order the rules were added, letting a decorator's result steer the
 * enumeration.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System;
using System.Collections.Generic;

namespace DORSANIA
{
    public class DecorationManager
    {
        #region Nested Types
        private class DecoratorRule
        {
            public ElementSelector S;
            public Decorator D;
        }
        #endregion

        /// <summary>
        /// True by default, so decorator exceptions propagate; when false they are logged and the
        /// loop continues with the previous result.
        /// </summary>
        protected bool DisableCatchHandlers = true;

        private readonly List<DecoratorRule> _rules;

        public DecorationManager()
        {
            _rules = new List<DecoratorRule>();
        }

        protected void Warning(string m) { RTE.console.warn("[" + this + "] " + m); }
        public void AddDecoratorRule(ElementSelector selector, Decorator decorator)
        {
            _rules.Add(new DecoratorRule() { D = decorator, S = selector });
        }
        /// <summary>
        /// Adds one rule per selector the decorator reports; a decorator without IDecoratorSelector
        /// only produces a warning and adds no rule.
        /// </summary>
        public void AddDecoratorRule(Decorator decorator)
        {
            IDecoratorSelector ds = decorator as IDecoratorSelector;
            if (ds != null)
            {
                foreach (ElementSelector es in ds.GetDecoratorSelectors())
                {
                    AddDecoratorRule(es, decorator);
                }
            }
            else
            {
                Warning("W2093-11: decorator does not support [IDecoratorSelector].");
            }
        }

        public void ApplyTo(Element root)
        {
            NodeEnumerator ne = new NodeEnumerator();
            ne.AddHandler(ApplyRules);
            ne.ApplyTo(root);
        }

        /// <summary>
        /// Returns Continue when no rule matches, otherwise the last matching decorator's result.
        /// Matching stops after a decorator returns Stop or detaches the element from its parent,
        /// so later rules do not act on a removed node.
        /// </summary>
        private NodeEnumerationResult ApplyRules(Element e)
        {
            if (e == null)
            {
                throw new ArgumentException("E2368-10: element was null.");
            }

            NodeEnumerationResult retval = NodeEnumerationResult.Continue;
            foreach (DecoratorRule drule in _rules)
            {
                if (drule.S.IsMatch(e))
                {
                    if (DisableCatchHandlers)
                    {
                        retval = drule.D.ApplyTo(e);
                    }
                    else
                    {
                        try
                        {
                            retval = drule.D.ApplyTo(e);
                        }
                        catch (Exception s)
                        {
                            Warning("W2103-16: decorator [" + drule.D + "] error: " + s);
                        }
                    }

                    if (retval == NodeEnumerationResult.Stop || e.parentElement == null)
                    {
                        break;
                    }
                }
            }
            return retval;
        }
    }
}
