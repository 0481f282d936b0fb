/*
 * Keeps one entry per record type for its descriptor, and sends a request through the inherited
 * SendRequest when a type's entry has no descriptor yet. Entries are created on first lookup and
 * stay in the dictionary.
 */
using System;
using System.Collections.Generic;
using CS2JS;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Model;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using QUASADEX.Interfaces;
using QUASADEX.Commands.Errors;
using QUASADEX.Commands.Database;
using QUASADEX.UI.Models.Abstract;



namespace QUASADEX.UI
    {
    public class RecordSetDescriptorCache : InteractiveModel
        {
        private readonly Dictionary<Type, Entry> _entries;

        public RecordSetDescriptorCache()
            {
            _entries = new Dictionary<Type, Entry>();
            }

        public void AcquireDescriptor(Type recordtype, Func<object> commandfactory, Action<RecordSetDescriptor> callback)
            {
            var e = GetEntry(recordtype);

            if (e.Descriptor == null)
                {
                // The factory runs on every call that finds the descriptor missing, so each such
                // call sends another request.
                SendRequest(commandfactory());
                }
            }

        private Entry GetEntry(Type recordtype)
            {
            // TryGetValue followed by Add keeps at most one entry per type.
            if (!_entries.TryGetValue(recordtype, out Entry e))
                {
                e = new Entry(recordtype);
                _entries.Add(recordtype, e);
                }

            return e;
            }

        class Entry
            {
            public Type RecordType { get; }
            public RecordSetDescriptor Descriptor { get; set; }

            public Entry(Type recordtype)
                {
                RecordType = recordtype;
                }
            }
        }
    }
