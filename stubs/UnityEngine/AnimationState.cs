// Stand-in for the engine's AnimationState: one clip slot of an Animation component.
namespace UnityEngine
{
    public class AnimationState
    {
        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }
        public string name { get { return clip.name; } }
    }
}
