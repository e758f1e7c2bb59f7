/*
 * A log entry that pairs its message text with its severity.
 */
namespace InControl
{
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
