/*
 * Stand-in for InControl's XboxOne pad, built with its joystick number, 1 to 8. IsConnected says
 * whether that pad is plugged in, which a run sets with Plug.
 */
namespace InControl
{
    public class XboxOneInputDevice : InputDevice
    {
        static readonly bool[] pluggedIn = new bool[9];

        public XboxOneInputDevice(uint joystickNumber)
        {
            JoystickNumber = joystickNumber;
        }

        public uint JoystickNumber { get; private set; }

        public bool IsConnected
        {
            get { return pluggedIn[JoystickNumber]; }
        }

        public static void Plug(uint joystickNumber, bool connected)
        {
            pluggedIn[joystickNumber] = connected;
        }
    }
}
