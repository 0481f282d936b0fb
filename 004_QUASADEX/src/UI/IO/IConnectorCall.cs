/*
 * Request members are read-only and response members write-only, so a response reaches the call
 * only through setters, followed by TriggerCompleted.
 */
namespace QUASADEX.UI.IO
{
	public interface IConnectorCall
	{
		int Index { get; set; }
		string RequestSegment { get; }
		string RequestContentType { get; }
		string RequestBody { get; }
		string AcceptContentTypes { get; }

		string ResponseContentType { set; }
		string ResponseBody { set; }
		string ResponseStatus { set; }

		void TriggerCompleted();
	}
}
