// Stand-in for the engine's AudioSource: nothing is heard; a clip "plays" for its length on the game
// clock (for ever when looping).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return false;
                }
                return loop || Time.time - m_StartTime < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
