// Stand-in for UnityEngine.Application: the data folder is the one given to EngineHost.Start; the
// platform is the editor's; OpenURL only logs what was asked.
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Application
    {
        private static string s_PersistentDataPath = "";

        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
        }

        public static string temporaryCachePath
        {
            get
            {
                // A Temp folder inside the data folder, made on each read; Unity's temporary cache
                // path is a separate platform folder.
                string path = Path.Combine(s_PersistentDataPath, "Temp");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsEditor;
                }
                return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void Setup(string dataFolder)
        {
            s_PersistentDataPath = dataFolder;
        }
    }
}
