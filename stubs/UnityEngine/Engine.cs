/*
 * Stand-in for the Unity engine (UnityEngine), for the host alone: what the engine itself does
 * around the scripts. It starts a fresh scene, advances a frame, sets the keys held, sets the
 * platform and names the project's layers, and calls a script's message methods (Awake, Start,
 * LateUpdate) as the engine does.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal static IEnumerable<GameObject> SceneObjects
        {
            get { return sceneObjects; }
        }

        internal static RuntimePlatform HostPlatform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                    return RuntimePlatform.WindowsPlayer;
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        // True once the game has called Application.Quit.
        public static bool HasQuit
        {
            get { return Application.quitting; }
        }

        internal static void AddToScene(GameObject gameObject)
        {
            sceneObjects.Add(gameObject);
        }

        // Forgets the old scene's objects and starts time, keys, platform and quitting afresh.
        public static void NewScene()
        {
            sceneObjects.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.held = new HashSet<KeyCode>();
            Input.heldLastFrame = new HashSet<KeyCode>();
            Application.platform = HostPlatform;
            Application.quitting = false;
        }

        // Starts a frame: time advances (by at most Time.maximumDeltaTime), and the keys held so far
        // become the last frame's.
        public static void AdvanceFrame(float deltaTime)
        {
            Time.deltaTime = Math.Min(deltaTime, Time.maximumDeltaTime);
            Time.time += Time.deltaTime;
            Input.heldLastFrame = Input.held;
            Input.held = new HashSet<KeyCode>();
        }

        public static void SetKeysHeld(IEnumerable<KeyCode> keys)
        {
            Input.held = new HashSet<KeyCode>(keys);
        }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.platform = platform;
        }

        public static void NameLayer(int layer, string layerName)
        {
            LayerMask.layerNames[layer] = layerName;
        }

        // Calls the behaviour's method of that name, public or not, when it has one.
        public static void SendMessage(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
