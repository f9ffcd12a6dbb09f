// The Unity stand-in: UnityEngine.Input. There is no device: no touch, click or key unless the host
// queues one (PlayerLoop.QueueTouch, QueueMouseClick, QueueMouseDrag, QueueKey); each is pressed for one frame and
// released the next (a drag: pressed, moved the next frame, released the one after).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input.acceleration always gives Vector3.zero here, while Unity reports the device's
    /// accelerometer.
    /// </summary>
    public sealed class Input
    {
        private enum PressKind
        {
            TOUCH,
            MOUSE,
            KEY
        }

        private sealed class Press
        {
            internal PressKind m_Kind;
            internal Vector2 m_Position;
            internal KeyCode m_Key;
            internal bool m_Down;
            internal bool m_Drag;
            internal Vector2 m_To;
        }

        private static Queue<Press> ms_Queue = new Queue<Press>();
        private static Press ms_Current;
        private static List<Touch> ms_Touches = new List<Touch>();
        private static bool[] ms_MouseHeld = new bool[3];
        private static bool[] ms_MouseDown = new bool[3];
        private static bool[] ms_MouseUp = new bool[3];
        private static HashSet<KeyCode> ms_KeysHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> ms_KeysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> ms_KeysUp = new HashSet<KeyCode>();
        private static Vector3 ms_MousePosition;

        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static Vector3 mousePosition { get { return ms_MousePosition; } }
        public static int touchCount { get { return ms_Touches.Count; } }
        public static Touch[] touches { get { return ms_Touches.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            return ms_Touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && ms_MouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && ms_MouseUp[button];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return ms_KeysUp.Contains(key);
        }

        /// <summary>
        /// The axis name is ignored and the result is always 0. Unity reads the axis configured
        /// under that name.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return 0f;
        }

        internal static void QueueTouch(Vector2 position)
        {
            Press p = new Press();
            p.m_Kind = PressKind.TOUCH;
            p.m_Position = position;
            ms_Queue.Enqueue(p);
        }

        internal static void QueueMouseClick(Vector2 position)
        {
            Press p = new Press();
            p.m_Kind = PressKind.MOUSE;
            p.m_Position = position;
            ms_Queue.Enqueue(p);
        }

        internal static void QueueMouseDrag(Vector2 from, Vector2 to)
        {
            Press p = new Press();
            p.m_Kind = PressKind.MOUSE;
            p.m_Position = from;
            p.m_Drag = true;
            p.m_To = to;
            ms_Queue.Enqueue(p);
        }

        internal static void QueueKey(KeyCode key)
        {
            Press p = new Press();
            p.m_Kind = PressKind.KEY;
            p.m_Key = key;
            ms_Queue.Enqueue(p);
        }

        // Called at the start of each frame: releases what was pressed the frame before, then presses
        // the next queued input.
        internal static void BeginFrame()
        {
            ms_Touches.Clear();
            for (int i = 0; i < 3; i++)
            {
                ms_MouseDown[i] = false;
                ms_MouseUp[i] = false;
            }
            ms_KeysDown.Clear();
            ms_KeysUp.Clear();
            if (ms_Current != null && ms_Current.m_Drag)
            {
                // A drag's second frame: the held button moves to its end point (released in the frame after).
                ms_Current.m_Drag = false;
                ms_MousePosition = ms_Current.m_To;
                return;
            }
            if (ms_Current != null && ms_Current.m_Down)
            {
                Press p = ms_Current;
                ms_Current = null;
                switch (p.m_Kind)
                {
                    case PressKind.TOUCH:
                        ms_Touches.Add(MakeTouch(p.m_Position, TouchPhase.Ended));
                        break;
                    case PressKind.MOUSE:
                        ms_MouseHeld[0] = false;
                        ms_MouseUp[0] = true;
                        break;
                    case PressKind.KEY:
                        ms_KeysHeld.Remove(p.m_Key);
                        ms_KeysUp.Add(p.m_Key);
                        break;
                }
                return;
            }
            if (ms_Queue.Count == 0)
            {
                return;
            }
            ms_Current = ms_Queue.Dequeue();
            ms_Current.m_Down = true;
            switch (ms_Current.m_Kind)
            {
                case PressKind.TOUCH:
                    ms_Touches.Add(MakeTouch(ms_Current.m_Position, TouchPhase.Began));
                    break;
                // Queued mouse input only ever presses and releases button 0.
                case PressKind.MOUSE:
                    ms_MousePosition = ms_Current.m_Position;
                    ms_MouseHeld[0] = true;
                    ms_MouseDown[0] = true;
                    break;
                case PressKind.KEY:
                    ms_KeysHeld.Add(ms_Current.m_Key);
                    ms_KeysDown.Add(ms_Current.m_Key);
                    break;
            }
        }

        private static Touch MakeTouch(Vector2 position, TouchPhase phase)
        {
            Touch t = new Touch();
            t.m_Position = position;
            t.m_DeltaTime = Time.deltaTime;
            t.m_Phase = phase;
            return t;
        }

        internal static void Clear()
        {
            ms_Queue.Clear();
            ms_Current = null;
            ms_Touches.Clear();
            for (int i = 0; i < 3; i++)
            {
                ms_MouseHeld[i] = false;
                ms_MouseDown[i] = false;
                ms_MouseUp[i] = false;
            }
            ms_KeysHeld.Clear();
            ms_KeysDown.Clear();
            ms_KeysUp.Clear();
        }
    }
}
