// Stand-in for Unity's Application: paths, platform, quit flag read by the host, log messages.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19,
        WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        static string s_dataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Log(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        static string InstallFolder
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                return entry != null ? Path.GetDirectoryName(entry.Location) : AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            }
        }

        public static string dataPath
        {
            // dataPath can be set in this stub, unlike Unity, where it is read-only.
            get => s_dataPath ?? (InstallFolder + "/Data").Replace('\\', '/');
            set => s_dataPath = value;
        }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, productName).Replace('\\', '/');

        /// <summary>
        /// Fixed to LinuxPlayer in this stub, while Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Studio DMX";
        public static string companyName { get; set; } = "DefaultCompany";

        public static bool quitRequested { get; set; }
        /// <summary>
        /// Quit only sets quitRequested for the host loop, and OpenURL only logs, while Unity
        /// closes the player and opens the address.
        /// </summary>
        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
