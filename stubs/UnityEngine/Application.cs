// Stand-in for Unity's Application (scene loading, persistentDataPath, OpenURL, Quit), Debug,
// Screen, QualitySettings and SystemInfo; values are those of a plain device.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static string lastOpenedURL { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed folder for each platform. Here the PERSISTENT_DATA_PATH
                // environment variable picks the folder when it is set; otherwise it is an
                // Assembly-CSharp folder under local application data, or under the temp folder.
                // The folder is created on every read.
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                {
                    var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    p = Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "Assembly-CSharp");
                }
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void LoadLevel(string name) => Engine.RequestLoad(name, false);
        public static void LoadLevelAdditive(string name) => Engine.RequestLoad(name, true);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, false, op);
            return op;
        }

        public static void OpenURL(string url)
        {
            // Unlike Unity, which hands the URL to the system, nothing is opened here; the URL is
            // only kept and written to standard error.
            lastOpenedURL = url;
            Console.Error.WriteLine("OpenURL: " + url);
        }
        public static void Quit() => Engine.QuitRequested = true;

        internal static void ResetState() { loadedLevelName = ""; lastOpenedURL = null; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names => new[] { "Low", "Medium", "High" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, 2);
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 2048;
    }
}
