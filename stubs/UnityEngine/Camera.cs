// Stand-in for the engine's Camera. Nothing is drawn: Render clears the target texture to the
// background colour. Screen and world points map through a plain scale of 100 pixels per world unit,
// the screen centre being the camera's position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float k_PixelsPerUnit = 100f;

        private RenderTexture m_TargetTexture;
        private Color m_BackgroundColor;
        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        private float m_Depth;
        private float m_FieldOfView = 60f;

        /// <summary>
        /// The first active camera tagged "MainCamera". Scenes are not shipped, so when the scene's own
        /// camera is missing a blank one is put in its place.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                var go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.Fill = backgroundColor;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(
                origin.x + (position.x - Screen.width / 2f) / k_PixelsPerUnit,
                origin.y + (position.y - Screen.height / 2f) / k_PixelsPerUnit,
                origin.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(
                (position.x - origin.x) * k_PixelsPerUnit + Screen.width / 2f,
                (position.y - origin.y) * k_PixelsPerUnit + Screen.height / 2f,
                position.z - origin.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }
}
