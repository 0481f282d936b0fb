/*
 * Yields records as plain objects alongside a Type, with both methods marked GeneratorIgnore.
 */
using System;
using System.Collections.Generic;
using Common;

namespace QUASADEX.Interfaces
{
	public interface IRecordSource
	{
		[GeneratorIgnore] Type GetRecordType();
		[GeneratorIgnore] IEnumerable<Object> GetRecords();
	}
}
