// Stand-in for UnityEngine.SystemInfo: describes the stand-in host.
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Engine stand-in"; }
        }
    }
}
