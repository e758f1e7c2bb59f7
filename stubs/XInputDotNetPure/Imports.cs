/*
 * Stand-in for XInputDotNetPure's native XInput bridge and the four pads behind it. A run plugs a
 * pad in with a raw state, pulls it out, and reads the motor values that the game last set on it.
 */
using System;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
    public static class Imports
    {
        const uint ErrorDeviceNotConnected = 1167;

        static readonly bool[] pluggedIn = new bool[4];
        static readonly GamePadState.RawState[] states = new GamePadState.RawState[4];
        static readonly float[] leftMotors = new float[4];
        static readonly float[] rightMotors = new float[4];

        // Writes the pad's raw state and returns 0 when it is plugged in; 1167 when it is not.
        public static uint XInputGamePadGetState(uint playerIndex, IntPtr state)
        {
            if (!pluggedIn[playerIndex])
                return ErrorDeviceNotConnected;
            Marshal.StructureToPtr(states[playerIndex], state, false);
            return 0;
        }

        public static void XInputGamePadSetState(uint playerIndex, float leftMotor, float rightMotor)
        {
            leftMotors[playerIndex] = leftMotor;
            rightMotors[playerIndex] = rightMotor;
        }

        public static void PlugIn(uint playerIndex, GamePadState.RawState state)
        {
            pluggedIn[playerIndex] = true;
            states[playerIndex] = state;
        }

        public static void Unplug(uint playerIndex)
        {
            pluggedIn[playerIndex] = false;
        }

        public static float LeftMotor(uint playerIndex)
        {
            return leftMotors[playerIndex];
        }

        public static float RightMotor(uint playerIndex)
        {
            return rightMotors[playerIndex];
        }
    }
}
