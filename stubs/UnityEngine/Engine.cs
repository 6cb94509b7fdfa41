// A stand-in for the Unity engine, not the engine itself: the frame loop, the clock and the keyboard.
// Nothing is drawn or heard; the console start calls Engine.Step once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Space, UpArrow, LeftArrow, RightArrow, LeftShift, RightShift, P }

    public static class Input
    {
        internal static ICollection<KeyCode> held = new KeyCode[0];
        internal static ICollection<KeyCode> down = new KeyCode[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>What the engine does each frame by itself.</summary>
    public static class Engine
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame of the scene under root: Start once for each behaviour of an active object
        /// before its first Update, then Update for each, in hierarchy order. Objects destroyed before
        /// the frame or during it leave the scene at its end.
        /// </summary>
        public static void Step(GameObject root, float deltaTime, ICollection<KeyCode> held, ICollection<KeyCode> down)
        {
            Time.deltaTime = deltaTime;
            Input.held = held;
            Input.down = down;
            Object.RemoveDestroyed();
            MonoBehaviour[] behaviours = root.GetComponentsInChildren<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            }
            Object.RemoveDestroyed();
        }

        // The scripts' Start and Update are private, so they are found by name.
        static void Call(MonoBehaviour behaviour, string name)
        {
            (Type, string) key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
                ((Action)method.CreateDelegate(typeof(Action), behaviour))();
        }
    }
}
