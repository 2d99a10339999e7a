// Stand-in for the engine's AudioClip: a named sound of some length (1 s unless known).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
            length = 1f;
        }

        public float length { get; set; }
    }
}
