// Stand-in for the Unity engine: Application (scene loading through Engine's registered builders, data folder, quit).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        // The data folder: environment variable GAME_DATA_DIR, else <temp>/game-data.
        internal static string DataDirectory
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Unlike Unity, whose folder depends on the platform and app, this stub returns
        /// GAME_DATA_DIR or &lt;temp&gt;/game-data, creating the folder if needed.
        /// </summary>
        public static string persistentDataPath { get { return DataDirectory; } }

        public static RuntimePlatform platform { get { return Engine.Platform; } }

        public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }

        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestScene(levelName); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
            foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Messages.CallLifecycle(mb, "OnApplicationQuit");
        }
    }
}
