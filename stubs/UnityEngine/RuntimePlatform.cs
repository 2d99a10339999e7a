// Stand-in for UnityEngine.RuntimePlatform: the platform the game runs on (the stand-in is an editor).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }
}
