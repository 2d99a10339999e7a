// Stand-in for UnityEngine.HeaderAttribute ([Header("...")]): an editor-only label, no effect at run time.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
