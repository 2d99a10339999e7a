// Stand-in for the engine's AnimatorStateInfo: the state an Animator is in and how far into it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string m_Name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Grows by 1 per pass through the state's clip (1 s here).</summary>
        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return m_Name == name;
        }
    }
}
