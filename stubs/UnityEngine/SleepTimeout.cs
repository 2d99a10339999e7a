// Stand-in for UnityEngine.SleepTimeout: the values Screen.sleepTimeout takes.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
