using System;
using CS2JS.Attributes;

namespace CS2JS.JavaScript
{
    /// <summary>
    /// Typed surface for the JavaScript Date object; on .NET the getters read the local time it
    /// holds, the static members throw.
    /// </summary>
    public abstract class Date : JavaScriptObject
    {
        protected internal DateTime local;

        public abstract int valueOf();

        /// <summary>
        /// Hides the inherited static of the same name; the value is only available once
        /// translated.
        /// </summary>
        new public static int now()
        {
            throw new NotSupportedException();
        }

        public string toUTCString() => local.ToUniversalTime().ToString("r");

        public int getFullYear()
        {
            return local.Year;
        }

        public int getDate()
        {
            return local.Day;
        }

        public int getMonth()
        {
            return local.Month - 1;
        }

        public int getHours()
        {
            return local.Hour;
        }

        public int getMinutes()
        {
            return local.Minute;
        }

    }
}
