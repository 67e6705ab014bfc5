// Stand-in for UnityEngine (the Unity engine): Input as one finger and keys, Screen, Camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>One finger, seen both as mouse button 0 and as touch 0, and the keys the host holds.</summary>
    public static class Input
    {
        internal static bool held, down, up, moved;
        internal static Vector2 pos;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => pos;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => held || up ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch
        {
            position = pos,
            phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary
        };
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1334;
        public static int height { get; internal set; } = 750;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public Color backgroundColor = Color.black;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Half the view height at distance z: orthographicSize, or from fieldOfView for a perspective camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : Mathf.Abs(z) * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        /// <summary>Screen pixels (origin bottom left, z = distance from the camera) to world; camera rotation is ignored.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * h * aspect, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = HalfHeight(p.z - c.z);
            return new Vector3(((p.x - c.x) / (h * aspect) + 1) / 2 * Screen.width, ((p.y - c.y) / h + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    public static partial class Host
    {
        // Finger changes wait here until the next frame's BeforeUpdate.
        static readonly List<(int kind, Vector2 at)> fingerQueue = new List<(int, Vector2)>();
        const int PRESS = 0, MOVE = 1, RELEASE = 2;

        /// <summary>Puts the finger down at screen pixel (x, y), origin bottom left.</summary>
        public static void Press(float x, float y) => fingerQueue.Add((PRESS, new Vector2(x, y)));
        public static void Move(float x, float y) => fingerQueue.Add((MOVE, new Vector2(x, y)));
        public static void Release() => fingerQueue.Add((RELEASE, default));
        public static void HoldKey(KeyCode key) => Input.keys.Add(key);
        public static void ReleaseKey(KeyCode key) => Input.keys.Remove(key);
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        static partial void BeforeUpdate()
        {
            // Apply queued changes; a press and a release never land in the same frame.
            bool pressed = false, released = false;
            Vector2 before = Input.pos;
            while (fingerQueue.Count > 0)
            {
                var (kind, at) = fingerQueue[0];
                if (kind == PRESS && (released || pressed) || kind == RELEASE && pressed) break;
                fingerQueue.RemoveAt(0);
                if (kind == RELEASE)
                {
                    if (Input.held) { Input.held = false; Input.up = released = true; }
                    continue;
                }
                if (kind == PRESS && !Input.held) { Input.held = Input.down = pressed = true; before = at; }
                Input.pos = at;
            }
            Input.moved = Input.held && Input.pos != before;
        }

        static partial void AfterFrame()
        {
            Input.down = Input.up = Input.moved = false;
            RecheckPairs();
        }

        static partial void ResetPeriphery()
        {
            fingerQueue.Clear();
            Input.held = Input.down = Input.up = Input.moved = false;
            Input.pos = Vector2.zero;
            Input.keys.Clear();
            SetScreen(1334, 750);
            ResetPhysics();
            ResetData();
        }
    }
}
