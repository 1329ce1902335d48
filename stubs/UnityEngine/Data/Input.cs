// Stand-in for the engine's (Unity's) UnityEngine.Input, Touch and TouchPhase: no touches or clicks
// unless a test sets them (SetMouseButtonDown, SetMousePosition; Reset clears all).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        static readonly Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        /// <summary>
        /// Down stays true until SetMouseButtonDown or Reset clears it, unlike Unity's single
        /// frame; nothing sets up, so GetMouseButtonUp is always false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        public static void SetMouseButtonDown(int button, bool value) { down[button] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static void Reset()
        {
            for (int i = 0; i < down.Length; i++) { down[i] = false; up[i] = false; }
            mousePosition = Vector3.zero;
        }
    }
}
