/*
 * Two button states; Pressed comes first, so its value is zero and Released is one.
 */
#region Using Statements
#endregion

namespace XInputDotNetPure
{
	public enum ButtonState
	{
		Pressed,
		Released
	}
}
