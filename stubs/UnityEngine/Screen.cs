// Stand-in for UnityEngine.Screen: a fixed 1024 x 768 screen; sleepTimeout is kept as set.
namespace UnityEngine
{
    public class Screen
    {
        public static int width
        {
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }

        public static int sleepTimeout { get; set; }
    }
}
