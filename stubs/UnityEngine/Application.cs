// Stand-in for UnityEngine's Application (Unity engine): the app's folders (set by the host through Engine.SetFolders;
// by default folders under the system temp folder), version and platform facts, OpenURL (logged), log events.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        private static readonly string s_Root = Path.Combine(Path.GetTempPath(), "TrainingApp");
        private static string s_PersistentDataPath, s_StreamingAssetsPath, s_DataPath, s_TemporaryCachePath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath => Folder(ref s_PersistentDataPath, "persistent");
        public static string streamingAssetsPath => Folder(ref s_StreamingAssetsPath, "StreamingAssets");
        public static string dataPath => Folder(ref s_DataPath, "Data");
        public static string temporaryCachePath => Folder(ref s_TemporaryCachePath, "cache");

        /// <summary>
        /// These values are fixed here; Unity takes version and productName from the player
        /// settings and reports isFocused from the window's actual focus.
        /// </summary>
        public static string version => "1.0.0";
        public static string productName => "Zallabex Training App";
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;

        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only logs the URL; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"Application.OpenURL: {url}");

        internal static void SetFolders(string persistent, string streaming, string data, string cache)
        {
            s_PersistentDataPath = Normalize(persistent) ?? s_PersistentDataPath;
            s_StreamingAssetsPath = Normalize(streaming) ?? s_StreamingAssetsPath;
            s_DataPath = Normalize(data) ?? s_DataPath;
            s_TemporaryCachePath = Normalize(cache) ?? s_TemporaryCachePath;
        }

        private static string Normalize(string path) => path == null ? null : Path.GetFullPath(path).Replace('\\', '/').TrimEnd('/');

        private static string Folder(ref string path, string defaultName)
        {
            path ??= Normalize(Path.Combine(s_Root, defaultName));
            Directory.CreateDirectory(path);
            return path;
        }

        internal static void Log(LogType type, string message, string stackTrace)
        {
            var prefix = type switch { LogType.Log => "", LogType.Warning => "Warning: ", _ => $"{type}: " };
            Console.Error.WriteLine(stackTrace.Length > 0 ? $"{prefix}{message}\n{stackTrace}" : prefix + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }
}
