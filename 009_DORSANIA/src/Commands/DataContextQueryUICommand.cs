/*
 * Adds two public string fields, ArgumentURI and ResultURI, to the abstract DataContextUICommand
 * base.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;

using DORSANIA.Controls;   
using DORSANIA.Model;

namespace DORSANIA.Commands
{
    public class DataContextQueryUICommand : DataContextUICommand
    {
        public string ArgumentURI;
        public string ResultURI;
    }
}
