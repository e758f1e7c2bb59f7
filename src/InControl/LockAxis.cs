/*
 * Axis a control can be locked to: none, horizontal or vertical.
 */
namespace InControl
{
	public enum LockAxis
	{
		None,
		Horizontal,
		Vertical
	}
}
