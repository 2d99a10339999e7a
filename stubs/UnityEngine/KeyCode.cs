// Stand-in for UnityEngine.KeyCode: the keys the scripts ask Input about.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        E = 101,
        O = 111,
        R = 114,
        T = 116,
        W = 119,
        X = 120,
        Y = 121
    }
}
