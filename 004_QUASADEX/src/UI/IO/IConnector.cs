/*
 * Declares a setup start, an Initialized event, call sending and completion by index.
 */
using System;

namespace QUASADEX.UI.IO
{
	public interface IConnector
	{
		bool IsConnected { get; }

		event EventHandler Initialized;

		void InitializeBegin();

		void Send(IConnectorCall call);

		void Complete(Int32 index);
	}
}
