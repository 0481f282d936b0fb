/*
 * Defines an abstract navigation command base and four subclasses. Three of them name a target by
 * a string type reference or a URI. NavigateToModelUICommand also collects name/value pairs
 * through a chainable method.
 */
using System.Collections.Generic;
using CS2JS;
using CS2JS.DotNet;

using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;

namespace DORSANIA.Commands
{
    /// <summary>
    /// Base for navigation commands.
    /// </summary>
    public abstract class NavigationUICommand : Command
    {
    }

    public class NavigateBackUICommand : NavigationUICommand
    {
    }

    public class NavigateToErrorUICommand : NavigationUICommand
    {
    }

    public class NavigateToActionUICommand : NavigationUICommand
    {
        public string ActionTypeReference;
    }

    public class NavigateToModelUICommand : NavigationUICommand
    {
        public string ModelTypeReference;
        public List<NameValuePair> Parameters;

        /// <summary>
        /// The method returns this, so calls chain. For example, cmd.WithParameter("a",
        /// 1).WithParameter("b", 2) leaves two pairs in Parameters, in call order. It adds
        /// duplicate names as separate pairs.
        /// </summary>
        public NavigateToModelUICommand WithParameter(string name, object value)
        {
            // Parameters starts as null; the first call creates the list, and later calls reuse
            // it.
            Parameters = Parameters ?? new List<NameValuePair>();
            Parameters.Add(new NameValuePair(name, value));
            return this;
        }
    }


    public class NavigateToDocumentUICommand : NavigationUICommand
    {
        public string DocumentURI;
        
        public NavigateToDocumentUICommand()
        {
        }
        public NavigateToDocumentUICommand(string uri)
        {
            DocumentURI = uri;
        }
    }

}
