/*
 * Highlights guide targets by moving each under guidePanel above a fading mask and showing a touch
 * hand at its position. Each target's original parent is recorded so that HideGuide can put it
 * back, stop the hand and clear the mask. In debug mode, ten finger-downs before the guide is over
 * skip it by setting progress past the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;
using ZenmeNia;

public static class ImageExtensions
{
    public static void SetAlpha(this Image _this, float alpha)
    {
        // Color is a struct returned by a property, so it must be copied, changed and assigned
        // back.
        var tempColor = _this.color;
        tempColor.a = alpha;
        _this.color = tempColor;
    }
}

public class GuideManager : GameView
{
    [SerializeField]
    private Image mMask;
    [SerializeField]
    private Transform guidePanel;
    CCGuideManager guideHand;
    Dictionary<GameObject, Transform> recordGuideTargetParent;

    protected override void Awake()
    {
        base.Awake();
        mMask.gameObject.SetActive(false);
        guidePanel.gameObject.SetActive(false);

        mMask.SetAlpha(0f);
        guideHand = CCGuideManager.Create(this.transform);
        recordGuideTargetParent = new Dictionary<GameObject, Transform>();
    }

    public void SetGuideEnable(bool enable)
    {
        mMask.gameObject.SetActive(enable);
        guidePanel.gameObject.SetActive(enable);
    }

    public void ShowGuide(GameObject guideTarget, bool needMirror = false)
    {
        // A target already shown is ignored, which keeps its recorded parent from being replaced
        // by guidePanel.
        if(recordGuideTargetParent.ContainsKey(guideTarget))
        {
            return;
        }

        guideTarget.SetActive(true);
        var parent = guideTarget.transform.parent;

        // The parent is recorded before reparenting, so the original one is kept.
        recordGuideTargetParent.Add(guideTarget, parent);

        guideTarget.transform.SetParent(guidePanel);
        LeanTween.alpha(mMask.rectTransform, 0.5f, 0.3f);
        if(needMirror)
        {
            guideHand.ShowMirrorTouch(guideTarget.transform.position);
        }
        else
        {
            guideHand.ShowTouch(guideTarget.transform.position);
        }
    }

    public void HideGuide()
    {
        guideHand.Stop();
        RecoveGuideTarget();
        // Any running fade is cancelled first, so it cannot raise the alpha again after it is set
        // to zero.
        LeanTween.cancel(mMask.gameObject);
        mMask.SetAlpha(0f);
    }

    private void RecoveGuideTarget()
    {
        foreach(var guideTarget in recordGuideTargetParent.Keys)
        {
            // Only values are read during the loop; the clear comes after because changing the
            // dictionary mid-enumeration would throw.
            guideTarget.transform.SetParent(recordGuideTargetParent[guideTarget]);
        }
        recordGuideTargetParent.Clear();
    }

    [Inject]
    public GameGlobalData globalData { get; set; }
    private void SkipGuide()
    {
        HideGuide();
        SetGuideEnable(false);
        // 100 is above 3, so GuideOver becomes true and the setter's completion steps run.
        GuideData.Instance.CurGuide = 100;
    }

    [Inject]
    public DownEventSignal m_DownSingal { get; set; }
    protected override void AddListeners()
    {
        base.AddListeners();
        m_DownSingal.AddListener(OnFingerDown);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_DownSingal.RemoveListener(OnFingerDown);
    }
    /// <summary>
    /// Never reset, so it counts every finger-down while the guide runs, and the tenth triggers the
    /// skip.
    /// </summary>
    int touchtime;
    private void OnFingerDown(FingerDownEvent downEvent)
    {
        if(!globalData.IsDebugMode)
        {
            return;
        }

        if(!GuideData.Instance.GuideOver)
        {
            touchtime++;
            if(touchtime >= 10)
            {
                SkipGuide();
            }
        }
    }
}
