// Stand-in for the engine's legacy Animation component: plays clips by name on the game clock;
// a clip plays for its length (1 s for clips nobody described) unless the wrap mode loops it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();
        private AnimationState m_Current;
        private float m_StartTime;
        private AnimationClip m_Clip;
        private WrapMode m_WrapMode;

        public Animation()
        {
            var clip = new AnimationClip();
            clip.name = "default";
            this.clip = clip;
            m_States.Add(new AnimationState(clip));
        }

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        public bool isPlaying
        {
            get
            {
                if (m_Current == null)
                {
                    return false;
                }
                return wrapMode == WrapMode.Loop || Time.time - m_StartTime < m_Current.clip.length;
            }
        }

        public bool Play()
        {
            return Play(clip != null ? clip.name : "default");
        }

        /// <summary>
        /// Unlike Unity, which returns false for a name it holds no clip for, this stub always
        /// returns true and adds an unknown name as a new 1 s clip.
        /// </summary>
        public bool Play(string animation)
        {
            m_Current = GetState(animation);
            m_StartTime = Time.time;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored and the switch is instant, unlike Unity, which blends over that
        /// time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && m_Current.name == name;
        }

        public void Stop()
        {
            m_Current = null;
        }

        /// <summary>Clips are not described anywhere, so any name asked for is taken as one of this component's clips.</summary>
        public AnimationClip GetClip(string name)
        {
            return GetState(name).clip;
        }

        public int GetClipCount()
        {
            return m_States.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_States).GetEnumerator();
        }

        private AnimationState GetState(string name)
        {
            foreach (AnimationState state in m_States)
            {
                if (state.name == name)
                {
                    return state;
                }
            }
            var clip = new AnimationClip();
            clip.name = name;
            var added = new AnimationState(clip);
            m_States.Add(added);
            return added;
        }
    }
}
