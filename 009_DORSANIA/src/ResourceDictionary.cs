/*
 * A string-keyed store of resources. Typed identifiers (kind, optional data type, optional key)
 * are flattened by MakeString into one key, so lookups by identifier or by a prebuilt string reach
 * the same entries. Lookups return null when nothing matches. Warnings print only when Verbose is
 * set, and Trace additionally exists only in DEBUG builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Interfaces;

using resid = DORSANIA.ResourceIdentifier;

namespace DORSANIA
{
    public class ResourceDictionary
        : IResourceDictionary, IResourceComponent
    {
        /// <summary>
        /// Keys come from MakeString, except those written through SetResource, which are stored
        /// exactly as given.
        /// </summary>
        private readonly Dictionary<String, Object> _map;

        public IEnumerable<string> Keys
        {
            get { return _map.Keys; }
        }
        public IEnumerable<Object> Items
        {
            get { return _map.Values; }
        }

        protected bool Verbose = false;

        public ResourceDictionary()
        {
            _map = new Dictionary<string, Object>();
        }

        public string DebugTag { get; set; }

        public override string ToString()
        {
            return DebugTag == null ? GetType().Name : "Dictionary("+DebugTag+")";
        }

        [Conditional("DEBUG")]
        private void Trace(string m)
        {
            if (Verbose)
                RTE.console.log("["+this+"] "+m);
        }

        private void Warning(string m)
        {
            if (Verbose)
                RTE.console.warn("[" + this + "] " + m);
        }

        public Object LookupResourceKey(string k)
        {
            Object found;
            // On a miss TryGetValue leaves found null, so callers get null rather than an
            // exception.
            if (!_map.TryGetValue(k, out found))
                Warning("E2092-01: resource (" + k + ") was not found.");
            else
                Trace("lookup (" + k + ") -> " + found);
            return found;
        }

        public object LookupResource(resid key)
        {
            return LookupResourceKey(MakeString(key));
        }

        public void AddResource(resid key, Object resource)
        {
            var k = MakeString(key);
            // A duplicate only warns: the following assignment overwrites, so the last added
            // resource wins.
            if (_map.ContainsKey(k))
                Warning("W3901-04: dictionary resource ("+k+") already exists: "+resource);
            _map[k] = resource;
            Trace("resource (" + k + ") added " + resource);
        }

        /// <summary>
        /// Skips MakeString and the duplicate warning, so k must already be in MakeString form to
        /// be found by identifier lookups.
        /// </summary>
        public void SetResource(string k, object resource)
        {
            _map[k] = resource;
        }

        protected virtual void InitializeComponent(IResourceDictionary rs)
        {
        }

        /// <summary>
        /// Joins the numeric kind, the type name and the key with colons, omitting absent parts.
        /// For example, a kind whose numeric value is 3 with DataType TextBox and no key gives
        /// "3:TextBox".
        /// </summary>
        public static string MakeString(resid id)
        {
            string e = ((int)id.Kind).ToString();
            if (null != id.DataType)
                e += ":" + id.DataType.Name;
            if (!Object.ReferenceEquals(id.Key,null))
                e += ":" + id.Key;
            return e;
        }

    }
}
