using System.Linq;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a collection of log message objects.
    /// 
    /// This is a dummy structure so that UILogResult can be specified as a
    /// disucssion "response type" used by the UILog (deliberately other
    /// empty structures do not derive from RecordSource).
    /// </summary>
    public class UILogResult
    {
    }
}
