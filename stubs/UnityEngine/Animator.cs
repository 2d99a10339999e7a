// Stand-in for the engine's Animator. No state machine is described here, so the state is the one
// last played or triggered; parameters are kept but drive nothing; time in a state runs on the game
// clock at 'speed'.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private const float k_StateLength = 1f;

        private RuntimeAnimatorController m_RuntimeAnimatorController;
        private float m_Speed = 1f;
        private string m_State = "";
        private float m_EnterTime;
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_RuntimeAnimatorController; } set { m_RuntimeAnimatorController = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_EnterTime = Time.time - normalizedTime * k_StateLength;
        }

        /// <summary>
        /// Here a trigger jumps straight to the state of the same name; in Unity it is a parameter
        /// that a transition consumes.
        /// </summary>
        public void SetTrigger(string name)
        {
            Play(name);
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            m_Parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return m_Parameters.TryGetValue(name, out value) && (bool)value;
        }

        public int GetInteger(string name)
        {
            object value;
            return m_Parameters.TryGetValue(name, out value) ? (int)value : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // A speed change here rescales time already spent in the state; Unity applies it only
            // from then on.
            return new AnimatorStateInfo(m_State, (Time.time - m_EnterTime) * speed / k_StateLength);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = new AnimationClip();
            clip.name = m_State;
            return new[] { new AnimatorClipInfo(clip) };
        }
    }
}
