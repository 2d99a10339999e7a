// Stand-in for the engine's UI GridLayoutGroup: holds its cell size and spacing.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        private Vector2 m_Spacing;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }
}
