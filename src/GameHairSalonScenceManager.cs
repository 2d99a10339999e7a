/*
 * Runs the hair salon scene on top of the generic scene base. On Awake it creates a render texture
 * that the mirror camera draws into and both mirror images display. At character setup it fetches
 * the role control on the same object and initialises it. Multi-touch is switched off on Start and
 * back on at PlayEnd, which also tears the mirror and hair state down. The scene reports the
 * episode plan's hair XP for level completion.
 */
using UnityEngine;
using TabTale;

using UnityEngine.UI;

public class GameHairSalonScenceManager : Game.GameGenericSceneBase
{
    #region unity

    // 镜面
    public Camera m_MirCam;
    public RawImage m_MirImage;
    public RawImage m_MirImage1;

    protected override void Awake()
    {
        base.Awake();
        this.InitRenderTex();
    }

    protected override void Start()
    {
        base.Start();
        Input.multiTouchEnabled = false;
    }


    private void InitRenderTex()
    {
        // The 24 is the depth-buffer bit count; one texture object is shared by the camera and
        // both raw images.
        mirRT = new RenderTexture(768, 768, 24, RenderTextureFormat.ARGB32);
        mirRT.Create();
        m_MirCam.targetTexture = mirRT;
        m_MirImage.texture = mirRT;
        m_MirImage1.texture = mirRT;
    }

    private HairSalonRoleControl m_RoleControl;
    protected override void initCharacter()
    {
        base.initCharacter();
        m_RoleControl = GetComponent<HairSalonRoleControl>();
        m_RoleControl.InitCharacter();
    }

    #endregion

    #region gameSceneController方法

    protected override void AddListeners()
    {
        base.AddListeners();

    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    private float process;
    #endregion



    private RenderTexture mirRT;

    [SerializeField]
    private Image m_BackButton;

    protected override void PlayEnd()
    {
        Input.multiTouchEnabled = true;

        base.PlayEnd();
        // The oil object lives on the salon data singleton, which persists across scenes, so it is
        // destroyed here with the scene.
        if (HairSalonData.Instance.oil != null)
        {
            Destroy(HairSalonData.Instance.oil);
        }
        m_MainController.popManager.CloseAllModals();
        // The camera's target is cleared before the texture is released and destroyed, so it stops
        // rendering into it.
        m_MirCam.targetTexture = null;
        m_MirImage.texture = null;
        m_MirImage1.texture = mirRT;
        mirRT.Release();
        Destroy(mirRT);
		m_RoleControl.ResetHair();
    }




    #region 给关卡结算用的

    public override int GetSceneCompleteXP()
    {
        return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_MU_DU_Hair;
    }

    #endregion

}
