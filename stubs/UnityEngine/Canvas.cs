// Stand-in for the engine's Canvas: holds its camera and sorting order.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        private Camera m_WorldCamera;
        private int m_SortingOrder;

        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
