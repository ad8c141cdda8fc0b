// Stand-in for Unity's UnityEngine platform services (Random, Screen, SystemInfo, the Android
// bridge, RuntimePlatform, inspector attributes), written for this project. Device facts come from
// this machine; there is no Android here, so Android calls are printed and return defaults.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// Seeds System.Random, so a given seed repeats the same run here but gives a different
        /// sequence from the one Unity's own generator gives for it.
        /// </summary>
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
        public static float value => rng.Next(0, 16777217) / 16777216f;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    // A device screen: turning it to portrait or landscape swaps width and height.
    public sealed class Screen
    {
        static ScreenOrientation screenOrientation = ScreenOrientation.LandscapeLeft;

        /// <summary>
        /// A fixed starting size that only SetResolution and orientation change; Unity reports the
        /// real screen or window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }

        public static ScreenOrientation orientation
        {
            get => screenOrientation;
            set
            {
                screenOrientation = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                if (portrait != (height > width) && value != ScreenOrientation.AutoRotation)
                {
                    (width, height) = (height, width);
                }
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once; in Unity the new resolution applies only after the current
            // frame ends, so width and height keep their old values until then.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public sealed class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        /// <summary>
        /// TotalAvailableMemoryBytes is the memory the .NET garbage collector may use, which a
        /// container or configured limit can make lower than the installed memory Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string deviceModel => FirstLine("/sys/class/dmi/id/product_name", null) ?? "PC";
        public static string processorType =>
            FirstLine("/proc/cpuinfo", "model name")?.Split(':', 2)[1].Trim()
            ?? Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")
            ?? RuntimeInformation.ProcessArchitecture.ToString();

        static string FirstLine(string file, string prefix)
        {
            try
            {
                return File.ReadLines(file).FirstOrDefault(l => prefix == null || l.StartsWith(prefix))?.Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Print("Call", methodName, args);
        public T Call<T>(string methodName, params object[] args) => Print<T>("Call", methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Print<T>("CallStatic", methodName, args);
        public T GetStatic<T>(string fieldName) => Print<T>("GetStatic", fieldName, Array.Empty<object>());

        T Print<T>(string kind, string member, object[] args)
        {
            Print(kind, member, args);
            return default;
        }

        void Print(string kind, string member, object[] args)
        {
            Debug.Log($"{GetType().Name} {className} {kind} {member}({string.Join(", ", args)}) (no Android here)");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }
}
