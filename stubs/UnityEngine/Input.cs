// Stand-in for Unity's legacy Input: one finger at most, put down, moved and lifted through
// Engine.Touch (also the left mouse button, "Fire1"); keys pressed through Engine.PressKey are
// down for the next frame only.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Touch[] none = new Touch[0];
        public static int touchCount => Engine.finger.HasValue ? 1 : 0;
        public static Touch[] touches => Engine.finger is Touch t ? new[] { t } : none;
        public static Touch GetTouch(int index) => index == 0 && Engine.finger is Touch t ? t : throw new System.ArgumentException("Index out of bounds.");
        // A device lying flat and still.
        public static Vector3 acceleration => new Vector3(0, 0, -1);
        // The left mouse button is "Fire1" (Unity's default input settings); the finger is both.
        static bool Finger(TouchPhase phase) => Engine.finger?.phase == phase;
        public static bool GetMouseButton(int button) => button == 0 && Engine.finger.HasValue && !Finger(TouchPhase.Ended);
        public static bool GetMouseButtonUp(int button) => button == 0 && Finger(TouchPhase.Ended);
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && Finger(TouchPhase.Began);
        public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && Finger(TouchPhase.Ended);
        public static bool GetKeyDown(KeyCode key) => Engine.keysThisFrame.Contains(key);
    }
}
