// Stand-in for the Unity engine, written for this project: Time, Input, KeyCode, Debug, Application.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        // Real clock; deltaTime is capped at a third of a second like Unity's maximumDeltaTime.
        internal static void NextFrame()
        {
            float now = realtimeSinceStartup;
            deltaTime = frameCount == 0 ? 1 / 60f : Math.Min(now - time, 1 / 3f);
            time = now;
            frameCount++;
        }
    }

    public sealed class Input
    {
        static Vector3 mouse;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is ever fed, so buttons 1 and 2 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Fed by the console: press = true (down), false (up), null (move only).
        internal static void Mouse(Vector3 at, bool? press)
        {
            mouse = at;
            if (press == true) held[0] = down[0] = true;
            if (press == false) { held[0] = false; up[0] = true; }
        }

        internal static void Key(KeyCode key, bool press)
        {
            if (press) { keys.Add(key); keysDown.Add(key); }
            else keys.Remove(key);
        }

        internal static void EndFrame() { Array.Clear(down); Array.Clear(up); keysDown.Clear(); }
        internal static void Clear() { EndFrame(); Array.Clear(held); keys.Clear(); mouse = default; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    public class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) =>
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim());

        /// <summary>
        /// Each message becomes one stdout line with line breaks shown as \n, and an exception
        /// keeps only its first stack frame, where Unity's console keeps both whole.
        /// </summary>
        static void Write(string prefix, object message) =>
            Console.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", "\\n"));
    }

    public class Application
    {
        public static bool isEditor => true;
        public static string version => "1.0";
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsEditor : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
        public static void OpenURL(string url) => Console.WriteLine("OPEN URL " + url);
        /// <summary>
        /// Unity ignores Quit in the editor, but here it ends the frames even though isEditor is
        /// true.
        /// </summary>
        public static void Quit() => StandIn.Player.RequestQuit();
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
