/*
 * Pops up a preview of a 4:3 screenshot from the main camera, writes it as a PNG to the temporary
 * cache and lets the player save it through an injected signal. ShowPopup scales the panel in,
 * takes the photo and subscribes to UI button clicks and the back button. Closing scales the panel
 * out, then OnClose unsubscribes, drops the texture and unloads unused assets. The root sits at
 * zero scale whenever the popup is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;
using TabTale;

public class TakePhotoPopup : GameView, IBackButtonListener
{
    [SerializeField]
    private Image PhotoImage;
    private Texture2D m_photoTexture;
    [Inject]
    public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }
    private string m_SavePath;
    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }
    [SerializeField]
    protected GameObject m_ScaleParent;
    [SerializeField]
    protected float mNormalAniTime = 0.5f;
    /// <summary>
    /// Blocks repeated saves until the next ShowPopup resets it.
    /// </summary>
    private bool haveSave = false;

    protected override void Start()
    {
        base.Start();
        // Zero scale hides the popup without deactivating its GameObject.
        transform.localScale = Vector3.zero;
    }

    public void ShowPopup()
    {
        ShowPopupAnim();
        OnOpen();
        // The root scale goes to one while the inner panel is still tweening up from zero.
        transform.localScale = Vector3.one;
        haveSave = false;
    }

    public void HidePopup()
    {
        CloseBtnClick();
    }

    protected void ShowPopupAnim()
    {
        m_ScaleParent.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        // Ignoring time scale keeps the tween running while the game's time scale is zero.
        LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime) //弹出效果
            .setEase(LeanTweenType.easeInOutSine)
            .setIgnoreTimeScale(true)
            .setOnComplete(() => {
                OnShowFinished();
            });
    }

    //界面动画
    protected virtual void OnShowFinished()
    {

    }

    protected virtual void CloseBtnClick()
    {
        LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime)
            .setEase(LeanTweenType.easeInOutSine)
            .setIgnoreTimeScale(true)
            .setOnComplete(() => {
                OnClose();
            });
    }

    protected void OnOpen()
    {
        TakePhoto();

        uiButtonClickSignal.AddListener(OnUIButtonClick);
        SubscribeToBackButtonEvent();
    }

    protected void OnClose()
    {
        transform.localScale = Vector3.zero;
        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
        UnSubscribeFromBackButtonEvent();
        PhotoImage.sprite = null;
        m_photoTexture = null;
        // Runs after the sprite and texture references are cleared, so this popup no longer holds
        // the screenshot when unused assets are unloaded.
        Resources.UnloadUnusedAssets();
    }

    protected virtual void OnUIButtonClick(TallenorUINormalButton button)
    {
        // The button signal is shared, so clicks are ignored while this popup is inactive in the
        // hierarchy.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (button.UseButtonID)
        {
            this.OnButtonClickWithButtonId(button.ButtonID);
        }
        else
        {
            this.OnButtonClickWithButtonName(button.ButtonKey);
        }
    }

    protected virtual void OnButtonClickWithButtonId(Game.TallenorUIButtonID buttonID)
    {
        switch (buttonID)
        {
            case TallenorUIButtonID.Popup_Close:
                CloseBtnClick();
                break;
        }
    }

    protected void OnButtonClickWithButtonName(string buttonName)
    {
        if (buttonName.Equals("Save"))
        {
            if (haveSave)
            {
                return;
            }
            haveSave = true;
            // The popup hides as soon as the save callback runs, whatever value it receives.
            m_SavePhotoSingal.Dispatch(m_SavePath, (saved) =>
            {
                HidePopup();
            });
        }
    }

    [Inject]
    public BackButtonService backButtonService { get; set; }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
        return OnBackButtonPress();
    }

    protected virtual bool OnBackButtonPress()
    {
        TallenorMainController mainController = TallenorMainController.Instance;
        // While touch is disabled, the press is consumed without closing. True is returned in
        // every case.
        if (mainController != null && !mainController.TouchEnable)
        {
            return true;
        }
        CloseBtnClick();
        return true;
    }

    private void TakePhoto()
    {
        float ratio = 4f / 3f;
        m_photoTexture = GetScreenShotWithRatio(ratio);
        PhotoImage.sprite = CCTool.TextureToSprite(m_photoTexture);
        byte[] bytes = m_photoTexture.EncodeToPNG();
        string photoPath = string.Format("{0}/shot_{1}.png", Application.temporaryCachePath, CCTool.GetTime());
        System.IO.File.WriteAllBytes(photoPath, bytes);
        m_SavePath = photoPath;
        bytes = null;
    }

    public static Texture2D GetScreenShotWithRatio(float ratio, Camera pCamera = null, TextureFormat pTextureFormat = TextureFormat.RGB24)
    {
        if (pCamera == null)
        {
            pCamera = Camera.main;
        }

        // Example: a 1920 by 1080 screen has ratio 1.78, above 4:3, so the width is cut to 1080 ×
        // 4/3 = 1440. A 1536 by 2048 screen has ratio 0.75, so the height becomes 1536 / (4/3) =
        // 1152.
        float screenRatio = Screen.width / (float)Screen.height;
        bool isFullScreen = screenRatio > ratio;
        int shotWidth = Screen.width;
        int shotHeight = Screen.height;

        if (isFullScreen)
        {
            shotWidth = (int)(shotHeight * ratio);
        }
        else
        {
            shotHeight = (int)(shotWidth / ratio);
        }
        
        Texture2D image = new Texture2D(shotWidth, shotHeight, pTextureFormat, false);
        RenderTexture renderTexture = new RenderTexture(shotWidth, shotHeight, 24);
        // The camera renders into a temporary render texture, which is made active so ReadPixels
        // copies from it, starting at the bottom-left corner. Both targets are reset and the
        // render texture is released afterwards.
        pCamera.targetTexture = renderTexture;
        pCamera.Render();
        RenderTexture.active = renderTexture;
        image.ReadPixels(new Rect(0, 0, shotWidth, shotHeight), 0, 0);
        pCamera.targetTexture = null;
        RenderTexture.active = null;
        renderTexture.Release();
        Destroy(renderTexture);
        // Apply commits the pixels read into the texture.
        image.Apply();
        return image;
    }
}
