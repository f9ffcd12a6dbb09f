// The Unity stand-in: the player loop (not a Unity type) that the host program and tests step. Each
// frame advances Time, presses queued input, then runs Start, FixedUpdate, Update, Invoke, coroutines,
// the playing animations, LateUpdate, end-of-frame coroutines and the destroys due.
using System;
using System.IO;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>The frame time Step() and RunFrames(n) use.</summary>
        public static float DefaultDeltaTime = 1f / 30f;

        /// <summary>Where Debug writes (standard error at first; null for none).</summary>
        public static TextWriter Log = Console.Error;

        /// <summary>When true, Debug writes only errors and exceptions.</summary>
        public static bool Quiet;

        /// <summary>When true, an exception in a script message or coroutine is thrown out of Step
        /// after it is logged (Unity only logs it).</summary>
        public static bool ThrowExceptions;

        /// <summary>The platform Application.platform tells (a desktop player unless a test sets a phone's).</summary>
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        /// <summary>Told of each level load (Application.LoadLevel*): the level's name, and whether
        /// it is additive. The host creates the level's root objects here.</summary>
        public static event Action<string, bool> LevelLoaded;

        /// <summary>Told of each prefab Resources.Load makes (its name, the blank object): the host adds
        /// what the prefab holds (prefabs are not written).</summary>
        public static event Action<string, GameObject> PrefabMade;

        private static string ms_DataFolder;

        /// <summary>The folder Resources.Load reads (the Resources folder beside the program at first).</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The folder of PlayerPrefs and Application.persistentDataPath (under the user's
        /// local application data, else the temp folder).</summary>
        public static string DataFolder
        {
            get
            {
                if (ms_DataFolder == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root))
                    {
                        root = Path.GetTempPath();
                    }
                    ms_DataFolder = Path.Combine(root, "UnityStandIn");
                }
                Directory.CreateDirectory(ms_DataFolder);
                return ms_DataFolder;
            }
            set
            {
                ms_DataFolder = value;
                PlayerPrefs.Unload();
            }
        }

        public static int FrameCount
        {
            get { return Time.frameCount; }
        }

        public static void Step()
        {
            Step(DefaultDeltaTime);
        }

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Engine.Frame();
            if (QuitRequested)
            {
                Quit();
            }
        }

        private static bool ms_QuitSent;

        /// <summary>Ends the game as Unity does when the player closes: every script gets
        /// OnApplicationQuit (once), and QuitRequested is set.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            if (ms_QuitSent)
            {
                return;
            }
            ms_QuitSent = true;
            Engine.SendToAll("OnApplicationQuit", null, false);
        }

        /// <summary>The application goes to the background (true) or comes back (false): every script
        /// gets OnApplicationPause(paused).</summary>
        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused, true);
        }

        public static void RunFrames(int n)
        {
            RunFrames(n, DefaultDeltaTime);
        }

        public static void RunFrames(int n, float deltaTime)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                Step(deltaTime);
            }
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !QuitRequested)
            {
                Step(DefaultDeltaTime);
            }
        }

        /// <summary>Runs frames until the condition holds or maxFrames have run; tells whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition())
                {
                    return true;
                }
                Step(DefaultDeltaTime);
            }
            return condition();
        }

        /// <summary>A finger touches the screen at this point (pixels, origin bottom left) in the
        /// next free frame and lifts in the frame after.</summary>
        public static void QueueTouch(Vector2 position)
        {
            Input.QueueTouch(position);
        }

        /// <summary>The left mouse button is pressed at this point in the next free frame and released in the frame after.</summary>
        public static void QueueMouseClick(Vector2 position)
        {
            Input.QueueMouseClick(position);
        }

        /// <summary>The left mouse button is pressed at from in the next free frame, held and moved to to in the frame after, and released in the third.</summary>
        public static void QueueMouseDrag(Vector2 from, Vector2 to)
        {
            Input.QueueMouseDrag(from, to);
        }

        /// <summary>The key is pressed in the next free frame and released in the frame after.</summary>
        public static void QueueKey(KeyCode key)
        {
            Input.QueueKey(key);
        }

        /// <summary>Every object of the scene (not the assets Resources.Load gives), active or not, in the order made.</summary>
        public static GameObject[] SceneObjects()
        {
            return Engine.SceneObjects().ToArray();
        }

        /// <summary>The objects of the scene that have no parent, in the order made.</summary>
        public static GameObject[] RootObjects()
        {
            return Engine.SceneObjects().FindAll(go => (object)go.transform.parent == null).ToArray();
        }

        /// <summary>Destroys every object of the scene at once and clears the loop's lists and input (for tests).</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Clear();
            QuitRequested = false;
            ms_QuitSent = false;
        }

        internal static void TellPrefabMade(string name, GameObject prefab)
        {
            Action<string, GameObject> handler = PrefabMade;
            if (handler != null)
            {
                handler(name, prefab);
            }
        }

        internal static void TellLevelLoaded(string name, bool additive)
        {
            Action<string, bool> handler = LevelLoaded;
            if (handler != null)
            {
                handler(name, additive);
            }
        }
    }
}
