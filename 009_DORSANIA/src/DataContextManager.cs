using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Commands;

namespace DORSANIA
{
    public class DataContextManager
    {
        public static bool Verbose = false;

        /// <summary>
        /// Attempts to determine data-context URI used in commands,
        /// starting at [argument] and walking up its parent elements.
        /// </summary>
        public static string QueryContext(Element argument, string href = null)
        {
            string retval = null;
            Element e;
            for (e = argument; e != null; e = e.parentElement)
            {
                ICommandTarget ct = ControlManager.GetAssociatedControl(e) as ICommandTarget;
                if (ct != null)
                {
                    // if element has associated object, we expect the associated object to be able
                    // to resolve the query, otherwise we keep going to parent until context is resolved.
                    //
                    DataContextQueryUICommand q = new DataContextQueryUICommand { ArgumentURI = href };
                    if (ct.ExecuteRoutedCommand(q, null))
                    {
                        retval = q.ResultURI;
                        break;
                    }
                }
                else // if ... element has no associated object, we try to find globals.
                {
                    string uri = e.getAttribute("data-context-uri");
                    if (!uri.IsEmptyString())
                    {
                        string path = e.getAttribute("data-path");
                        if (!path.IsEmptyString())
                        {
                            uri = uri + "/" + path;
                        }
                        retval = uri;
                        break;
                    }
                }
            }

            if (Verbose)
            {
                string m = retval == null ? "R4149-16: data-context not found" : "M4150-02: data-context " + retval + " found";
                if (retval == null)
                {
                    RTE.console.warn(m + ": " + argument.GetDOMPath());
                }
                else
                {
                    // In this branch e is the element where the loop broke out, because a result
                    // is found only through break.
                    RTE.console.log(m + ": " + e.GetDOMPath());
                }
            }
            return retval;
        }
    }
}
