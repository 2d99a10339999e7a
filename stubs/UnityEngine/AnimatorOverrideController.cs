// Stand-in for the engine's AnimatorOverrideController: a controller plus clip overrides by original clip name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private List<AnimationClipPair> m_Pairs = new List<AnimationClipPair>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            set
            {
                AnimationClipPair pair = Find(name);
                if (pair == null)
                {
                    var original = new AnimationClip();
                    original.name = name;
                    pair = new AnimationClipPair { originalClip = original };
                    m_Pairs.Add(pair);
                }
                pair.overrideClip = value;
            }
        }

        /// <summary>
        /// Only names set through the indexer or this setter appear here; Unity lists a pair for
        /// every clip of the base controller.
        /// </summary>
        public AnimationClipPair[] clips
        {
            get { return m_Pairs.ToArray(); }
            set { m_Pairs = new List<AnimationClipPair>(value); }
        }

        private AnimationClipPair Find(string name)
        {
            return m_Pairs.Find(p => p.originalClip.name == name);
        }
    }
}
