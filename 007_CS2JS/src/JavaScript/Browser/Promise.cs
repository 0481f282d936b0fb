/*
 * Typed then calls of a JavaScript promise, with callbacks that take no value or one.
 */
using System;

namespace CS2JS.JavaScript.Browser
{
    public abstract class Promise : JavaScriptObject
    {
        public abstract Promise then(Action resolve, Action reject = null);

        public abstract Promise then<T>(Action<T> resolve, Action<T> reject = null);

    }
}
