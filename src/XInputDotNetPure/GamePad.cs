/*
 * Wraps native XInput calls. GetState allocates an unmanaged buffer the size of the raw state and
 * lets the native call fill it. It copies the buffer into a managed struct, frees it, and passes
 * true to GamePadState only when the call returned zero.
 */
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	// Main class handling XInput GamePad.

	public class GamePad
	{
		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			// Allocate memory for the XInputState at the Marshal side.
			var memory = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GamePadState.RawState)));
			var result = Imports.XInputGamePadGetState((uint)playerIndex, memory);
			// Set the gamepad state from returned pointer.
			var state = (GamePadState.RawState)Marshal.PtrToStructure(memory, typeof(GamePadState.RawState));
			Marshal.FreeHGlobal(memory);
			return new GamePadState(result == 0u, state);
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			// The motor values are forwarded unchanged with the player index cast to uint.
			Imports.XInputGamePadSetState((uint)playerIndex, leftMotor, rightMotor);
		}
	}
}
