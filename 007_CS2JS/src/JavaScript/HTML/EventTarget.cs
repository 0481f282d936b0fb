/*
 * Attaches and detaches listeners either with no argument or with an event argument typed by a
 * generic parameter. The generic form is constrained to Event subtypes, so a handler can take, for
 * example, a MouseEvent directly.
 */
using System;

namespace CS2JS.JavaScript.HTML
{
    public interface EventTarget : JavaScriptObject
    {
        void addEventListener(string evname, Action action);
        void addEventListener<T>(string evname, Action<T> action) where T : Event;
        void removeEventListener(string evname, Action action);
        void removeEventListener<T>(string evname, Action<T> action) where T : Event;
    }
}
