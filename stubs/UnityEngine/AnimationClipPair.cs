// Stand-in for the engine's AnimationClipPair: an original clip and the clip overriding it.
namespace UnityEngine
{
    public class AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }
}
