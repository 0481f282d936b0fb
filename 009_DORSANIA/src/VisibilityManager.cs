/*
 * Maps an uppercase HTML tag name to the CSS display value the browser gives it by default.
 */
using System.Linq;
using CS2JS.JavaScript;

namespace DORSANIA
{
    public static class VisibilityManager
    {
        public static string GetDefaultElementDisplayStyle(string tagname)
        {
            string r;

            // The default HTML element display styles taken from default.css in the Blink source.

            switch (tagname)
            {
                case "TABLE":
                    r = "table";
                    break;
                case "TR":
                    r = "table-row";
                    break;
                case "TD":
                    r = "table-cell";
                    break;
                case "TBODY":
                    r = "table-row-group";
                    break;
                case "SPAN":
                case "A":
                case "INPUT":
                    r = "inline";
                    break;
                case "DIV":
                case "BUTTON":
                case "SECTION":
                case "P":
                    r = "block";
                    break;
                // The match is case sensitive, so a lowercase "div" also ends here. Unknown tags
                // warn and fall back to "block".
                default:
                    RTE.console.warn("W3306-10: HTML element "+tagname+" was not supported, default to blocks.");
                    r = "block";
                    break;
            }

            return r;
        }

    }
}
