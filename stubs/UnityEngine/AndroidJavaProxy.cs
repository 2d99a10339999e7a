// Stand-in for the engine's Java-interface proxy: there is no Java side on this platform, so nothing calls it.
namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }
    }
}
