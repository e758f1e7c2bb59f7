/*
 * Stand-in for the Unity engine (UnityEngine): time, keyboard input, random numbers, the log, the
 * application, the screen and quality settings, as the scripts read and set them. Engine drives
 * the parts that the engine itself would change: the frame's time, the keys held and the platform.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
    }

    public enum KeyCode
    {
        None,
        Return,
        Escape,
        Space,
        A,
        D,
        M,
        P,
        S,
        W,
        X,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // Held in this frame and not in the one before.
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldLastFrame.Contains(key);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // min inclusive, max exclusive; min when max is not above it.
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
        XboxOne
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = Engine.HostPlatform;
        public static bool isEditor
        {
            get { return false; }
        }
        public static int targetFrameRate { get; set; } = -1;
        internal static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
