/*
 * A type set lists Types; a composite set adds nested sets and extra types.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public interface ITypeSet
    {
        IEnumerable<Type> GetTypes();
    }

    public interface ICompositeTypeSet : ITypeSet
    {
        IEnumerable<ITypeSet> GetTypeSets();
        IEnumerable<Type> GetAdditionalTypes();
    }
}
