/*
 * Takes the in-game photo and plays its reveal. A capture renders the main camera into a texture
 * with a fixed width-to-height ratio, shows it in m_Photo and writes it as a PNG to the temporary
 * cache, with the path kept in SavePath. The photo then pops at screen centre, spins into its slot
 * and shows its selected marker. The captured texture is destroyed when the view is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片对象，1:1出来
/// </summary>
public class CoverShootPhotoView : TabTale.GameView
{
    [SerializeField]
    private CoverPhotoID m_PhotoID;

    [SerializeField]
    private GameObject m_Selected;

    [SerializeField]
    private Image m_Photo;

    private Texture2D m_ShotTexture;

    private ZenmeNia.TallenorMainController m_MainControl { get; set; }

    [Inject]
    public CSCoverShowSingal m_CoverShowSingal { get; set; }

    private string m_SavePath;

    public Image Photo { get { return m_Photo; } }

    public string SavePath { get { return m_SavePath; } set { m_SavePath = value; } }

    public CoverPhotoID PhotoID { get { return m_PhotoID; } }


    protected override void Start()
    {
        base.Start();
        m_MainControl = ZenmeNia.TallenorMainController.Instance;
    }

    /// <summary>
    /// The capture happens at once; the coroutine finishes only after the reveal, which takes about
    /// 1.1 seconds.
    /// </summary>
    public IEnumerator TakeShoot()
    {
        CaptureScreenshot();
        yield return StartCoroutine(DelayMove());
    }

    private void CaptureScreenshot()
    {
        // The show signal is raised only around the capture, so cover listeners switch to the
        // selected cover for it and switch back right after.
        m_CoverShowSingal.Dispatch(true);

        //需要截出来的图片比例
        float ratio = 0.7987013f;

        m_ShotTexture = GetScreenShotWithRatio(ratio, null, TextureFormat.RGB24);
        m_Photo.sprite = CCTool.TextureToSprite(m_ShotTexture);

        //保存图
        byte[] datas = m_ShotTexture.EncodeToPNG();
        string filePath = string.Format("{0}/shot_{1}.png", Application.temporaryCachePath, CCTool.GetTime());

        File.WriteAllBytes(filePath, datas);

        m_SavePath = filePath;
        datas = null;

        m_CoverShowSingal.Dispatch(false);
    }

    public void ClearImage()
    {
        m_Photo.sprite = null;
        m_Photo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Touch is off for the reveal. The photo pops from scale 1 to 1.2 and back, then moves to its
    /// local origin and shrinks to 0.27 while making a full turn in two 180° halves.
    /// </summary>
    IEnumerator DelayMove()
    {
        m_MainControl.TouchEnable = false;
        m_Photo.transform.position = ZenmeNia.TallenorMainController.UICamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        m_Photo.transform.localScale = Vector3.one * 1f;
        m_Photo.gameObject.SetActive(true);

        LeanTween.scale(m_Photo.gameObject, Vector3.one * 1.2f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scale(m_Photo.gameObject, Vector3.one * 1f, 0.3f);
        yield return new WaitForSeconds(0.3f);

        LeanTween.moveLocal(m_Photo.gameObject, Vector3.zero, 0.5f);
        LeanTween.scale(m_Photo.gameObject, Vector3.one * 0.27f, 0.5f);
        LeanTween.rotateLocal(m_Photo.gameObject, Vector3.forward * 180, 0.25f);
        yield return new WaitForSeconds(0.25f);

        LeanTween.rotateLocal(m_Photo.gameObject, Vector3.forward * 360, 0.25f);
        yield return new WaitForSeconds(0.25f);

        GetComponentInChildren<ParticleSystem>().Play();

        m_MainControl.TouchEnable = false;
        ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_17, false);
        SetSelectedEnable(true);
    }

    public void SetSelectedEnable(bool enable)
    {
        m_Selected.SetActive(enable);
    } 

    protected override void OnDisable()
    {
        base.OnDisable();

        m_Photo.sprite = null;
        // The sprite is cleared first because it was built from this texture; destroying the
        // texture then frees the capture.
        if (m_ShotTexture != null)
        {
            Destroy(m_ShotTexture);
            m_ShotTexture = null;
        }
    }

    /// <summary>
    /// 按照比例，获取摄像机人物
    /// </summary>
    /// <param name="ratio">手机屏幕最终会显示图片的ratio</param>
    /// <returns></returns>
    public static Texture2D GetScreenShotWithRatio(float ratio, Camera pCamera = null, TextureFormat pTextureFormat = TextureFormat.RGB24)
    {
        if (pCamera == null)
            pCamera = Camera.main;

        //手机屏幕长宽比例
        float screen_aspect = (float)Screen.width / (float)Screen.height;

        // The side that is too long gets cropped. A 1080×1920 screen has aspect 0.5625, which is
        // below the ratio, so the width stays 1080 and the height becomes (int)(1080 / 0.7987013)
        // = 1352. A 1920×1080 screen keeps its height and gets a width of 862.
        bool use_w = screen_aspect > ratio;

        int iw = Screen.width * 1;
        int ih = Screen.height * 1;

        if (use_w)
        {
            iw = (int)(ih * ratio);
        }
        else
        {
            ih = (int)(iw / ratio);
        }

        Texture2D t = new Texture2D(iw, ih, TextureFormat.RGB24, false);

        RenderTexture r = new RenderTexture(iw, ih, 24);
        pCamera.targetTexture = r;
        pCamera.Render();
        // With the render texture active, ReadPixels copies from it instead of the screen,
        // starting at its bottom-left corner.
        RenderTexture.active = r;

        t.ReadPixels(new Rect(0, 0, iw, ih), 0, 0);

        // The camera target and the active texture are reset so later frames draw to the screen
        // again, and then the temporary render texture is freed.
        pCamera.targetTexture = null;
        RenderTexture.active = null;
        r.Release();
        Destroy(r);

        // Apply uploads the read pixels so the texture can be drawn.
        t.Apply();
        return t;
    }
}
