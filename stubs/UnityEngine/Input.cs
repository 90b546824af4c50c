// Stand-in for the Unity engine: input, time and the application. The host (the example) sets the mouse, the
// button, a key and the frame's delta time through the members marked as the host's side.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        W
    }

    public static class Input
    {
        private static bool Button;
        private static bool PreviousButton;
        private static bool PendingButton;
        private static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> PendingKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Button && !PreviousButton; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !Button && PreviousButton; }
        public static bool GetMouseButton(int button) { return button == 0 && Button; }
        public static bool GetKeyDown(KeyCode key) { return Keys.Contains(key); }

        /// <summary>The host's side: the pointer's screen position from now on.</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        /// <summary>The host's side: whether the left button is held in the next frame.</summary>
        public static void SetMouseButton(bool pressed) { PendingButton = pressed; }

        /// <summary>The host's side: a key that goes down in the next frame.</summary>
        public static void SetKeyDown(KeyCode key) { PendingKeys.Add(key); }

        /// <summary>The host's side: starts the next frame of input.</summary>
        public static void NextFrame()
        {
            PreviousButton = Button;
            Button = PendingButton;
            Keys = PendingKeys;
            PendingKeys = new HashSet<KeyCode>();
        }
    }

    public static class Application
    {
        /// <summary>The host's side: whether the game asked to quit.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        /// <summary>The host's side: the length of the next frame.</summary>
        public static void SetDeltaTime(float value) { deltaTime = value; }
    }
}
