/*
 * Four controller slots, One to Four, valued zero to three.
 */
#region Using Statements
#endregion

namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four
	}
}
