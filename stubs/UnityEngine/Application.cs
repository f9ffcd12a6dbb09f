// The Unity stand-in: UnityEngine.Application, a desktop player. LoadLevel* records the level, unloads
// the old scene (unless additive) and tells the host (PlayerLoop.LevelLoaded), all at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Platform state is fixed here: isPlaying is true, isEditor and isLoadingLevel are false, and
    /// systemLanguage is English whatever the system reports.
    /// </summary>
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static List<LogCallback> ms_LogCallbacks = new List<LogCallback>();
        private static List<string> ms_Levels = new List<string>();
        private static string ms_LoadedLevelName = string.Empty;
        private static int ms_LoadedLevel;
        internal static string ms_LastUrl;

        public static void RegisterLogCallback(LogCallback handler)
        {
            ms_LogCallbacks.Clear();
            if (handler != null)
            {
                ms_LogCallbacks.Add(handler);
            }
        }

        internal static void Tell(string condition, string stackTrace, LogType type)
        {
            foreach (LogCallback cb in ms_LogCallbacks.ToArray())
            {
                cb(condition, stackTrace, type);
            }
        }

        public static RuntimePlatform platform
        {
            get { return PlayerLoop.Platform; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isLoadingLevel
        {
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(PlayerLoop.DataFolder, "Persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int loadedLevel
        {
            get { return ms_LoadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return ms_LoadedLevelName; }
        }

        public static void OpenURL(string url)
        {
            // This stub only records and logs the URL, where Unity would open it in the browser.
            ms_LastUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerLoop.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            Load(name, false);
        }

        public static void LoadLevel(int index)
        {
            Load(LevelName(index), false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Load(name, true);
        }

        public static void LoadLevelAdditive(int index)
        {
            Load(LevelName(index), true);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            // The level is loaded before this returns, unlike Unity's background load.
            Load(levelName, false);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            Load(LevelName(index), false);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            Load(levelName, true);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            Load(LevelName(index), true);
            return new AsyncOperation();
        }

        private static string LevelName(int index)
        {
            return index >= 0 && index < ms_Levels.Count ? ms_Levels[index] : index.ToString();
        }

        private static void Load(string name, bool additive)
        {
            // Any unknown name is accepted and listed as a new level, where Unity refuses a level
            // that is not in the build.
            int index = ms_Levels.IndexOf(name);
            if (index < 0)
            {
                ms_Levels.Add(name);
                index = ms_Levels.Count - 1;
            }
            if (!additive)
            {
                Engine.UnloadScene();
                Time.ms_LevelLoadTime = Time.ms_Time;
            }
            ms_LoadedLevelName = name;
            ms_LoadedLevel = index;
            PlayerLoop.TellLevelLoaded(name, additive);
        }
    }
}
