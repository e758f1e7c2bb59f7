/*
 * Stand-in for the rest of InControl: the input manager, its device managers and its log. The
 * first time Enabled turns true, the setup runs and lets the XboxOne device manager enable itself.
 * The host calls Update each frame, which updates every device manager; the active device is the
 * last attached device that is still attached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public abstract class InputDeviceManager
    {
        protected List<InputDevice> devices = new List<InputDevice>();

        public abstract void Update(ulong updateTick, float deltaTime);

        public virtual void Destroy()
        {
        }
    }

    public static class InputManager
    {
        static readonly List<InputDevice> attachedDevices = new List<InputDevice>();
        static readonly List<InputDeviceManager> deviceManagers = new List<InputDeviceManager>();
        static bool enabled;
        static bool isSetup;
        static ulong updateTick;

        public static bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (enabled && !isSetup)
                {
                    isSetup = true;
                    XboxOneInputDeviceManager.Enable();
                }
            }
        }

        public static InputDevice ActiveDevice
        {
            get { return attachedDevices.Count > 0 ? attachedDevices[attachedDevices.Count - 1] : InputDevice.Null; }
        }

        public static void AttachDevice(InputDevice device)
        {
            if (!attachedDevices.Contains(device))
                attachedDevices.Add(device);
        }

        public static void DetachDevice(InputDevice device)
        {
            attachedDevices.Remove(device);
        }

        public static void AddDeviceManager<T>() where T : InputDeviceManager, new()
        {
            deviceManagers.Add(new T());
        }

        public static void Update()
        {
            updateTick++;
            foreach (InputDeviceManager deviceManager in deviceManagers)
                deviceManager.Update(updateTick, Time.deltaTime);
        }

        // For the host alone: back to before the setup, with no devices and no device managers.
        public static void Reset()
        {
            foreach (InputDeviceManager deviceManager in deviceManagers)
                deviceManager.Destroy();
            deviceManagers.Clear();
            attachedDevices.Clear();
            enabled = false;
            isSetup = false;
            updateTick = 0;
        }
    }

    public static class Logger
    {
        public static void LogError(string text)
        {
            Debug.LogError(text);
        }
    }

    // Named by BindingSourceListener alone; nothing in the project binds controls.
    public class BindingSource
    {
    }

    public class BindingListenOptions
    {
    }
}
