/*
 * Declares the async clipboard API, whose operations return Promise, and the Navigator object that
 * exposes it through its clipboard property together with the language and user-agent strings.
 */
using CS2JS.JavaScript.HTML;
using System;

namespace CS2JS.JavaScript.Browser
{
    public interface Clipboard : JavaScriptObject
    {
        Promise writeText(string text);
        Promise read();
    }

    public interface ClipboardItem : JavaScriptObject
    {
        Array<string> types { get; }

        Promise getType();
    }

    public interface Navigator : JavaScriptObject
    {
        Clipboard clipboard { get; }
        string language { get; }
        string userAgent { get; }
    }
}
