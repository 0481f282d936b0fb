/*
 * Describes an element's inline or computed style. Every value is a string, so sizes carry their
 * units, such as "100px".
 */
namespace CS2JS.JavaScript.CSS
{
    public interface CSSStyleDeclaration : JavaScriptObject
    {
        /// <summary>
        /// Together with item(index), this lists the property names that have been set.
        /// </summary>
        int length { get; }
        string height { get; set; }
        string width { get; set; }
        string cssText { get; }
        string fontSize { get; set; }
        string minWidth { get; set; }
        string position { get; set; }
        string left { get; set; }
        string top { get; set; }

        string item(int index);
        /// <summary>
        /// getPropertyValue, setProperty and removeProperty reach properties by their CSS name when
        /// there is no typed member for them.
        /// </summary>
        string getPropertyValue(string key);
        void setProperty(string name, string value);
        void removeProperty(string name);
    }
}
