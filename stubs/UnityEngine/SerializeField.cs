// Stand-in for UnityEngine.SerializeField: marks a private field the engine saves and copies (Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
