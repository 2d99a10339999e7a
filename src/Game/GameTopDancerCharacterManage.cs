/*
 * Renders a character offscreen for use in UI. Create instantiates the prefab, shifts it to local
 * x 100 and runs Init. Init points the object's Camera at a new RenderTexture and places the
 * Madame_Truffaut role in front of it, playing a talking idle animation. Consumers show
 * CameraRenderTexture in a RawImage, and destroying the component releases the texture and its
 * GameObject.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game
{
    public class GameTopDancerCharacterManage : GameView
    {
        private const string DialogueCharacterPath = "GameTopDancerCharacterManage";

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        public GameCharacterControl m_Role;
        private RenderTexture m_CameraRenderTexture;
        private Camera m_Camera;


        public static GameTopDancerCharacterManage Create()
        {
            GameTopDancerCharacterManage pManage = TallenorLoad.Instantiate<GameTopDancerCharacterManage>(DialogueCharacterPath, null, TallenorLoad.TransStayOption.Local);
            pManage.transform.SetLocal_X(100);
            pManage.Init();
            return pManage;
        }

        private void Init()
        {
            m_Camera = GetComponent<Camera>();

            // The texture is 1200x800 with a 16-bit depth buffer, 16-bit ARGB1555 color and 2x
            // MSAA.
            m_CameraRenderTexture = new RenderTexture(1200, 800, 16, RenderTextureFormat.ARGB1555);
            m_CameraRenderTexture.antiAliasing = 2;
            m_Camera.targetTexture = m_CameraRenderTexture;

            //角色載入
            m_Role = gameGlobalData.getRoleEntity(CharacterID.Madame_Truffaut, true);
            // The role is parented to the camera object so the local position and rotation below
            // place it in view.
            m_Role.transform.parent = transform;
            m_Role.Animation.SetAnimatorController("AnimatorControl/DialogueTalkAnimator_Madame");
            m_Role.Animation.SetCrossEnable(true);
            m_Role.Animation.Play("TalkStandby");
            m_Role.transform.localPosition = new Vector3(0f, -1.05f, 0.7f);
            m_Role.transform.localEulerAngles = new Vector3(0, 160, 0);
        }

        protected override void OnDestroy()
        {
            // A RenderTexture created with new is not destroyed along with the GameObject, so it
            // is released here.
            Destroy(m_CameraRenderTexture);
            m_CameraRenderTexture = null;
            Destroy(gameObject);
            base.OnDestroy();
        }

        public RenderTexture CameraRenderTexture
        {
            get
            {
                // This reads the camera's target texture, so it is only set after Init; Create
                // always runs Init before returning.
                return m_Camera.targetTexture;
            }
        }
    }
}
