// Stand-in for the engine's AnimationClip: a name and a length (1 s unless known).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public AnimationClip()
        {
            length = 1f;
        }

        public float length { get; set; }
    }
}
