using System;
using CS2JS.Attributes;

namespace CS2JS.JavaScript
{
    /// <summary>
    /// Typed surface for the JavaScript Date object; every member shown throws when called from
    /// .NET.
    /// </summary>
    public abstract class Date : JavaScriptObject
    {
        public abstract int valueOf();

        /// <summary>
        /// Hides the inherited static of the same name; the value is only available once
        /// translated.
        /// </summary>
        new public static int now()
        {
            throw new NotSupportedException();
        }

        public static string toUTCString() => throw new NotSupportedException();

        public int getFullYear()
        {
            throw new NotSupportedException();
        }

        public int getDate()
        {
            throw new NotSupportedException();
        }

        public int getMonth()
        {
            throw new NotSupportedException();
        }

        public int getHours()
        {
            throw new NotSupportedException();
        }

        public int getMinutes()
        {
            throw new NotSupportedException();
        }

    }
}
