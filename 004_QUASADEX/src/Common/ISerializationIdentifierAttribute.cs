/*
 * Describes a serialization identifier as a tag, number or Guid, with two flags and a realm.
 */
using System;

namespace Common
{
	public interface ISerializationIdentifierAttribute
	{
		Int32 Tag { get; }
		Int64 Number { get; }
		Guid Guid { get; }

		Boolean IsGuid { get; }
		Boolean IsTopLevel { get; }

		String Realm { get; }
	}
}
