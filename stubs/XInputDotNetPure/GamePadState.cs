/*
 * Replacement for XInputDotNetPure's GamePadState: whether the pad is connected, and the raw state
 * that the XInput bridge wrote, laid out as XInput's documented XINPUT_STATE.
 */
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
    public struct GamePadState
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RawState
        {
            public uint dwPacketNumber;
            public RawGamepad Gamepad;
        }

        // XINPUT_GAMEPAD: the buttons, the two triggers and the four thumb-stick axes.
        [StructLayout(LayoutKind.Sequential)]
        public struct RawGamepad
        {
            public ushort wButtons;
            public byte bLeftTrigger;
            public byte bRightTrigger;
            public short sThumbLX;
            public short sThumbLY;
            public short sThumbRX;
            public short sThumbRY;
        }

        public GamePadState(bool isConnected, RawState state)
        {
            IsConnected = isConnected;
            State = state;
        }

        public bool IsConnected { get; private set; }

        public RawState State { get; private set; }
    }
}
