/*
 * Flattens a composite type set into one lazy sequence: the types of each set from GetTypeSets in
 * order, then GetAdditionalTypes; duplicates are kept.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using CS2JS;

namespace Common
{
    public static class CompositeTypeSetHelper
    {
        [GeneratorIgnore]
        public static IEnumerable<Type> GetAllTypes(ICompositeTypeSet composite)
        {
            foreach (var s in composite.GetTypeSets())
            {
                foreach (var t in s.GetTypes())
                {
                    yield return t;
                }
            }

            foreach (var t in composite.GetAdditionalTypes())
            {
                yield return t;
            }
        }
    }
}
