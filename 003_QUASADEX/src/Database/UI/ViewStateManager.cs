/*
 * Stores view state as JSON under a key in RTE.sessionStorage. SaveViewState serializes a value,
 * or removes the key when the value is null. LoadViewState reads it back and returns null when the
 * entry is empty, is not a T, or fails to parse; a parse failure is logged as a warning.
 */
using System;
using CS2JS.DotNet;
using CS2JS.JavaScript;

namespace QUASADEX.Database.UI
{
    public static class ViewStateManager
    {
        public static T LoadViewState<T>(string key) where T : class
        {
            string text;
            T result;

            result = null;

            try
            {
                text = RTE.sessionStorage.getItem(key);

                if (!Utility.IsEmptyString(text))
                {
                    // The as cast turns a stored value of another type into null instead of
                    // throwing.
                    var vs = JsonCommandSerializer.Deserialize(text) as T;

                    if (vs != null)
                    {
                        result = vs;
                    }
                }
            }
            catch (Exception ex)
            {
                RTE.console.warn("W3300-12: view-state parsing error: " + ex);
            }

            return result;
        }

        public static void SaveViewState<T>(string key, T vs)
        {
            if (vs == null)
            {
                RTE.sessionStorage.removeItem(key);
            }
            else
            {
                RTE.sessionStorage.setItem(key, JsonCommandSerializer.Serialize(vs));
            }
        }
    }
}
