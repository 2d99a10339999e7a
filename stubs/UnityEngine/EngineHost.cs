// Part of the engine stand-in (no engine counterpart): the entry point through which a host program
// (example/, the tests) plays the engine's part. Start resets the world and chooses the data folder;
// each Frame advances the clock by one fixed step of 1/30 s and runs Start, Update, Invoke calls,
// coroutines, LateUpdate, end-of-frame coroutines and the end-of-frame destroys. PointerPosition is
// where the host puts the pointer (the screen's centre after Start).
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FixedStep = 1f / 30f;

        public static Vector3 PointerPosition { get; set; }

        public static void Start(string dataFolder)
        {
            EngineWorld.Reset();
            Resources.Reset();
            Time.Reset();
            Directory.CreateDirectory(dataFolder);
            Application.Setup(Path.GetFullPath(dataFolder));
            PlayerPrefs.Load();
            SceneManagement.SceneManager.Reset();
            PointerPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }

        public static void Frame()
        {
            EngineWorld.RunFrame(FixedStep);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static void RunSeconds(float s)
        {
            float end = Time.realtimeSinceStartup + s;
            while (Time.realtimeSinceStartup < end - FixedStep * 0.5f)
            {
                Frame();
            }
        }

        public static void Stop()
        {
            PlayerPrefs.Save();
            EngineWorld.Shutdown();
        }
    }
}
