/*
 * Stand-in for the rest of InControl: a device's controls, as the scripts read them. A control is
 * pressed or not; the pad's D-pad axes are right minus left and up minus down. InputDevice.Null
 * is the device with nothing pressed.
 */
namespace InControl
{
    public class InputControl
    {
        public bool IsPressed { get; set; }

        public static implicit operator bool(InputControl control)
        {
            return control.IsPressed;
        }
    }

    public class OneAxisInputControl
    {
        public OneAxisInputControl(float value)
        {
            Value = value;
        }

        public float Value { get; private set; }

        public static implicit operator float(OneAxisInputControl control)
        {
            return control.Value;
        }
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action3 { get; } = new InputControl();
        public InputControl DPadUp { get; } = new InputControl();
        public InputControl DPadDown { get; } = new InputControl();
        public InputControl DPadLeft { get; } = new InputControl();
        public InputControl DPadRight { get; } = new InputControl();
        public InputControl LeftStickUp { get; } = new InputControl();
        public InputControl LeftStickDown { get; } = new InputControl();
        public InputControl LeftStickLeft { get; } = new InputControl();
        public InputControl LeftStickRight { get; } = new InputControl();

        public OneAxisInputControl DPadX
        {
            get { return new OneAxisInputControl(Axis(DPadRight) - Axis(DPadLeft)); }
        }

        public OneAxisInputControl DPadY
        {
            get { return new OneAxisInputControl(Axis(DPadUp) - Axis(DPadDown)); }
        }

        static float Axis(InputControl control)
        {
            return control.IsPressed ? 1f : 0f;
        }
    }
}
