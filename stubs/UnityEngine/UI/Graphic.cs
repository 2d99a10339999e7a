// Stand-in for the engine's UI Graphic: colour, material and raycast switch of a drawn UI element.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;
        private Material m_Material;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        /// <summary>With no material of its own a graphic uses the shared default UI material.</summary>
        public Material material
        {
            get { return m_Material ?? (s_DefaultMaterial ?? (s_DefaultMaterial = new Material())); }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public void SetNativeSize()
        {
        }

        /// <summary>No tween runs here: the colour is set at once.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
        }
    }
}
