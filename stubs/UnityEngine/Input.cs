// Stand-in for UnityEngine (the Unity engine): Input, the pointer only (mouse button 0 or one touch); a host presses, moves and releases it with Input.simulatePointer.
namespace UnityEngine
{
    /// <summary>
    /// There is no device here: simulatePointer sets the pointer for the next frame. A press or a
    /// release is seen in that frame only; a pressed pointer stays held until released.
    /// </summary>
    public static class Input
    {
        private static bool s_held;
        private static bool s_down;
        private static bool s_up;

        static Input()
        {
            PlayerLoop.addTickHook(deltaTime => s_down = s_up = false);
            PlayerLoop.addResetHook(() =>
            {
                mousePosition = Vector3.zero;
                s_held = s_down = s_up = false;
            });
        }

        /// <summary>In screen pixels: (0,0) is the bottom-left.</summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_up;
        }

        /// <summary>
        /// Stand-in only, once a frame: the pointer at screenPosition, pressed or not. Pressed after
        /// not is a press, not after pressed is a release, pressed again is a move while held.
        /// </summary>
        public static void simulatePointer(Vector3 screenPosition, bool pressed)
        {
            mousePosition = screenPosition;
            s_down = pressed && !s_held;
            s_up = !pressed && s_held;
            s_held = pressed;
        }
    }
}
