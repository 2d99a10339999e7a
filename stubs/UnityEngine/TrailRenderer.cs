// Stand-in for the engine's TrailRenderer.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        private float m_Time = 5f;

        public float time { get { return m_Time; } set { m_Time = value; } }

        /// <summary>
        /// Empty here, whereas Unity's Clear removes all trail points.
        /// </summary>
        public void Clear()
        {
        }
    }
}
