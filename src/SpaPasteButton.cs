/*
 * Item that follows the pointer and is placed on the face, then later taken back to a tray.
 * Pressing enlarges it, closes the eyes, turns the face to the camera, and sets SpaData's canDrag
 * off and isPasteMask on. In the Paste state a release moves it to the nearest cucumber position
 * from SpaData, parents it beside the plant control and fires onPasteFinished. PrepareRemove
 * switches to the Remove state and makes it blink; the next release sends it to the tray and fires
 * onRemoveFinished. The Freeze state blocks all input while the item moves and after each phase
 * ends.
 */
using System;
using UnityEngine;
using System.Collections;
using ZenmeNia;
using Game;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpaPasteButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Paste holds until the first release, Remove is set by PrepareRemove, and Freeze is set
    /// during moves and stays set afterwards.
    /// </summary>
    private enum Status
    {
        Paste,
        Remove,
        Freeze
    }

    private Status m_Status;
    public Action<SpaPasteButton> onPasteFinished;
    public Action<SpaPasteButton> onRemoveFinished;
    [SerializeField] private Image m_IconImage;
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] private float m_TargetScale = 1;
    [SerializeField] private float m_TrayScale = 0.6f;
    [SerializeField] private float m_DragScale = 1.1f;
    [SerializeField] private float m_AutoMoveSpeed = 1;
    /// <summary>
    /// Screen-space offset added to the pointer before conversion, so the item sits away from the
    /// finger.
    /// </summary>
    [SerializeField] private Vector2 m_Offset = Vector3.zero;

    private SpaPlantControl m_PlantControl;
    private Transform m_OriginParent;
    private Transform m_TrayPosTrans;
    private Coroutine m_WaitCoroutine;

    void Start()
    {
        m_Status = Status.Paste;
        m_OriginParent = transform.parent;
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!CanTouch)
        {
            return;
        }
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01, false);
        transform.localScale = Vector3.one * m_DragScale;
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;
        SpaData.Instance.isPasteMask = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!CanTouch)
        {
            return;
        }
        // Freeze never reaches this switch because of the CanTouch guard, so only Paste and Remove
        // are handled.
        switch (m_Status)
        {
            case Status.Paste:
                StartCoroutine(Paste());
                break;
            case Status.Remove:
                StartCoroutine(Remove());
                break;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!CanTouch)
        {
            return;
        }
        transform.position = CCTool.GetScreenToUIWorldPos(eventData.position + m_Offset);
    }

    private bool CanTouch
    {
        get
        {
            return m_Status != Status.Freeze;
        }
    }

    IEnumerator MoveIconTo(Vector3 pos)
    {
        LeanTween.cancel(gameObject);
        // Duration grows with distance: 300 local units at speed 1 takes 0.3 seconds.
        var moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / m_AutoMoveSpeed;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(moveTime);
    }
    IEnumerator Paste()
    {
        TallenorAudio.PlaySound("sound_effect/spa_11_cucumber", false);
        // The status is frozen before moving, so presses and drags are ignored during the flight.
        m_Status = Status.Freeze;
        m_Shadow.SetActive(false);
        // The item is reparented before the lookup, so its local position is measured in the
        // original parent's space.
        transform.SetParent(m_OriginParent);
        var pos = SpaData.Instance.GetCucumberNearPos(transform.localPosition);
        yield return StartCoroutine(MoveIconTo(pos));

        transform.SetParent(m_PlantControl.transform.parent);
        transform.localScale = Vector3.one * m_TargetScale;
        if (onPasteFinished != null)
        {
            onPasteFinished(this);
        }
    }

    IEnumerator Remove()
    {
        // Only a Remove status has a blink running; it is stopped, and the image is re-enabled
        // because a blink step may have left it hidden.
        if (m_Status == Status.Remove)
        {
            if (m_WaitCoroutine != null)
            {
                StopCoroutine(m_WaitCoroutine);
                m_WaitCoroutine = null;
                m_IconImage.enabled = true;
            }
        }
        m_Status = Status.Freeze;
        transform.SetParent(m_TrayPosTrans);
        // Zero local position is the tray transform's own origin, and the tray scale is applied
        // only after arrival.
        yield return StartCoroutine(MoveIconTo(Vector3.zero));
        transform.localScale = Vector3.one * m_TrayScale;
        if (onRemoveFinished != null)
        {
            onRemoveFinished(this);
        }
    }

    public void PrepareRemove(Transform posTrans)
    {
        m_TrayPosTrans = posTrans;
        m_Status = Status.Remove;
        m_WaitCoroutine = StartCoroutine(PromptForRemove());
    }

    IEnumerator PromptForRemove()
    {
        // After an initial half second the icon image toggles every 0.5 seconds until Remove stops
        // the loop.
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            m_IconImage.enabled = !m_IconImage.enabled;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
