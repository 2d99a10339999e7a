/*
 * Nose strip tool with two drag phases. The first drag end flies the strip to a fixed spot by the
 * face, fires OnDragEnd and OnMoveEnd(this, true), and blocks dragging. When PrepareRemove is
 * called, a progress bar fills, the nosestrip textures are erased, dragging is allowed again and
 * the icon starts blinking. A second drag stops the blinking, and its drag end runs Remove: face
 * effect, eyes open, animation switch, a flight to the given root, and OnMoveEnd(this, false).
 */
using System;
using UnityEngine;
using System.Collections;
using ZenmeNia;
using Game;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpaNosestripButton : SpaDragButton
{
    /// <summary>
    /// False until the first drag ends, then true; it chooses pasting or removing at drag start and
    /// drag end.
    /// </summary>
    private bool InUsing;
    public Action OnDragEnd = delegate { };
    public Action<SpaNosestripButton, bool> OnMoveEnd = delegate (SpaNosestripButton button, bool inUsing) { };

    /// <summary>
    /// Local target in the plant control's parent space. In a safe area PasteOn shifts it by -46 in
    /// y, so (-60, 370) becomes (-60, 324).
    /// </summary>
    private Vector3 EndPos = new Vector3(-60, 370, 0);
    /// <summary>
    /// This tool's own gate, separate from SpaData's canDrag. It is off from the paste until the
    /// progress bar is full.
    /// </summary>
    private bool canDrag = true;
    [SerializeField] private float speed = 1;
    private Coroutine m_WaitCoroutine;
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] private Image m_ProcessImage;
    [SerializeField] private SpaCategory m_category;
    /// <summary>
    /// Fill gained per second, so an empty bar fills in about 1.67 seconds.
    /// </summary>
    private float processSpeed = 0.6f;
    private float m_Amount;

    private float GetProcessBarValue
    {
        get
        {
            // Reads as 0 while the bar image's object is inactive.
            return (m_ProcessImage.gameObject.activeSelf ? m_ProcessImage.fillAmount : 0);
        }
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.gameObject.SetActive(false);
        }
        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        // Stops the blink loop if it is running; the icon is then forced visible, because the
        // blink may have left it hidden.
        if (m_WaitCoroutine != null)
        {
            StopCoroutine(m_WaitCoroutine);
        }
        m_Icon.gameObject.SetActive(true);
        if (InUsing)
        {
            TallenorAudio.PlaySound("sound_effect/spa_06_nosepaste_down", false);
        }
        else
        {
            // The first drag shows the guide; WaitForRemve stops it.
            SpaNosestripControl noseCtrl = FindObjectOfType<SpaNosestripControl>();
            if (noseCtrl != null)
            {
                noseCtrl.StartGuide();
            }
        }
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        m_StartLocalPos = transform.localPosition;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        if (InUsing)
        {
            StartCoroutine(Remove());
        }
        else
        {
            // Both flags are set before the flight starts, so no later drag events get through
            // while the strip moves.
            InUsing = true;
            OnDragEnd();
            canDrag = false;
            StartCoroutine(PasteOn());
        }
    }

    IEnumerator WaitForRemve()
    {
        SpaNosestripControl noseCtrl = FindObjectOfType<SpaNosestripControl>();
        if (noseCtrl != null)
        {
            noseCtrl.StopsGuide();
        }
        yield return new WaitForEndOfFrame();
        m_ProcessImage.transform.parent.gameObject.SetActive(true);
        // The bar's parent grows to 0.8 scale over 0.4 seconds, and the wait below matches that
        // tween.
        LeanTween.scale(m_ProcessImage.transform.parent.gameObject, Vector3.one * 0.8f, 0.4f);
        yield return new WaitForSeconds(0.4f);
        // The bar gains deltaTime times processSpeed each frame, clamped so it stops at exactly 1.
        while (GetProcessBarValue < 1)
        {
            float pAmount = GetProcessBarValue + Time.deltaTime * processSpeed;
            pAmount = Mathf.Clamp(pAmount, 0, 1);
            SetProcessBarValue(pAmount);
            yield return new WaitForEndOfFrame();
        }
        LeanTween.scale(m_ProcessImage.transform.parent.gameObject, Vector3.zero, 0.4f);
        yield return new WaitForSeconds(0.4f);
        // Textures are erased only after the bar has filled and shrunk, and then dragging is
        // allowed again.
        SpaData.CharacterControl.EraseTextures(SpaCategory.Nosestrip);
        canDrag = true;
        m_ProcessImage.transform.parent.gameObject.SetActive(false);
        // The icon toggles every 0.5 seconds with no end; only the StopCoroutine in OnCCDragStart
        // ends it, through m_WaitCoroutine.
        while (true)
        {
            bool active = m_Icon.gameObject.activeSelf;
            m_Icon.gameObject.SetActive(!active);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator MoveTo(Vector3 pos, Vector3 scale)
    {
        LeanTween.cancel(gameObject);
        // Duration grows with distance: 500 local units at speed 1 takes 0.5 seconds. Earlier
        // tweens are cancelled first.
        var moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / speed;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(gameObject, scale, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);
    }

    IEnumerator PasteOn()
    {
        TallenorAudio.PlaySound("sound_effect/spa_05_nosepaste_up", false);
        // The strip is reparented so that EndPos is read in the plant control's parent space.
        transform.SetParent(m_PlantControl.transform.parent);
        if (GameGlobalData.IsSafeArea())
        {
            EndPos = EndPos + new Vector3(0, -46, 0);
        }
        yield return StartCoroutine(MoveTo(EndPos, Vector3.one));
        OnMoveEnd(this, true);
    }

    IEnumerator Remove()
    {
        SpaData.CharacterControl.PlayFaceEffect();
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.CharacterControl.spaAnimtion.SwitchAnimation();
        // m_DragRoot here is the transform given to PrepareRemove. The strip drops to 0.5 scale,
        // then tweens to 0.9 at (0, 26, 0) under it.
        transform.SetParent(m_DragRoot);
        transform.localScale = Vector3.one * 0.5f;
        yield return StartCoroutine(MoveTo(new Vector3(0, 26, 0), Vector3.one * 0.9f));
        OnMoveEnd(this, false);
    }

    public void PrepareRemove(Transform posTrans)
    {
        // This overwrites the inherited drag root, so later base drags also move the icon under
        // this transform.
        m_DragRoot = posTrans;
        m_WaitCoroutine = StartCoroutine(WaitForRemve());
    }

    private void SetProcessBarValue(float pValue)
    {
        m_ProcessImage.fillAmount = pValue;
    }
}
