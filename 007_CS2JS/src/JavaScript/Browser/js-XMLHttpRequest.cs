/*
 * Types the request object and its state values, so readyState can be compared against named
 * constants.
 */
using CS2JS.JavaScript.HTML;

namespace CS2JS.JavaScript.Browser
{
    /// <summary>
    /// The values follow the standard request states; for example, a completed request reads DONE,
    /// which is 4.
    /// </summary>
    public enum XMLHttpReadyState
    {
        UNSENT = 0,
        OPENED = 1,
        HEADERS_RECEIVED = 2,
        LOADING = 3,
        DONE = 4
    }

    public interface XMLHttpRequest : JavaScriptObject, EventTarget
    {
        XMLHttpReadyState readyState { get; }
        string responseType { get; }
        string responseText { get; }
        Document responseXML { get; }
        int status { get; }
        string statusText { get; }
        bool withCredentials { get; set; }

        void setRequestHeader(string name, string value);
        string getResponseHeader(string name);
        /// <summary>
        /// The async flag has no default and must always be passed.
        /// </summary>
        void open(string method, string uri, bool async);
        /// <summary>
        /// The body defaults to null, which is used for requests that send no content.
        /// </summary>
        void send(object body = null);
    }
}
