/*
 * Severity of a log message: info, warning or error, valued zero to two.
 */
namespace InControl
{
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
}
