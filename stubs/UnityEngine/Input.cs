// Stand-in for the Unity engine: input state set by the host (keys by KeyCode or by Unity's
// string names, axes by name, mouse buttons) and read by the game per frame; OnGUI events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static HashSet<KeyCode> frameHeld = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        // Host side: press or release a key, set an axis, press a mouse button.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        public static void SetKey(string name, bool down)
        {
            SetKey(ToKeyCode(name), down);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static KeyCode ToKeyCode(string name)
        {
            string key = name.Replace(" ", "").ToLowerInvariant();
            if (key.Length == 1 && char.IsDigit(key[0]))
                return KeyCode.Alpha0 + (key[0] - '0');
            switch (key)
            {
                case "up": case "down": case "left": case "right":
                    key += "arrow";
                    break;
                case "leftctrl": case "rightctrl":
                    key = key.Replace("ctrl", "control");
                    break;
                case "enter":
                    key = "return";
                    break;
            }
            foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
                if (code.ToString().ToLowerInvariant() == key)
                    return code;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void BeginFrame()
        {
            previous = frameHeld;
            frameHeld = new HashSet<KeyCode>(held);
        }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            frameHeld.Clear();
            axes.Clear();
        }

        // The frame's one GUI event: a key (or mouse button) that went down, else a repaint.
        internal static Event FrameEvent()
        {
            // Only the first new key found gives an event, in the set's unspecified order, unlike
            // Unity, which sends OnGUI an event for each key press.
            foreach (KeyCode key in frameHeld)
            {
                if (previous.Contains(key))
                    continue;
                if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
                    return new Event { type = EventType.MouseDown, button = key - KeyCode.Mouse0 };
                return new Event { type = EventType.KeyDown, keyCode = key };
            }
            return new Event { type = EventType.Repaint };
        }

        public static bool GetKey(KeyCode key)
        {
            return frameHeld.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(ToKeyCode(name));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return frameHeld.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(ToKeyCode(name));
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !frameHeld.Contains(key) && previous.Contains(key);
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(ToKeyCode(name));
        }

        public static float GetAxis(string axisName)
        {
            // An axis the host never set reads 0, and a set value comes back unsmoothed, unlike
            // Unity, which throws ArgumentException for an axis not set up in the Input Manager
            // and smooths keyboard axes.
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            float value = GetAxis(axisName);
            // Any nonzero value is rounded to 1 or -1 here, unlike Unity, where GetAxisRaw returns
            // an analog axis value as it is.
            return value > 0f ? 1f : value < 0f ? -1f : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static bool anyKey
        {
            get { return frameHeld.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return !frameHeld.IsSubsetOf(previous); }
        }
    }

    public class Event
    {
        public static Event current;
        public EventType type;
        public KeyCode keyCode;
        public int button;

        public bool isKey
        {
            get { return type == EventType.KeyDown || type == EventType.KeyUp; }
        }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp; }
        }
    }

    public enum EventType
    {
        MouseDown,
        MouseUp,
        KeyDown,
        KeyUp,
        Repaint,
        Layout
    }
}
