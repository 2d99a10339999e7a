/*
 * Turns drag gestures in the hair salon into either rotating the character or painting its hair.
 * SetRotateEnable adds or removes both gesture handlers. Two-finger drags only rotate. A
 * one-finger drag decides at its start whether it began on the rotate collider: if so it rotates,
 * otherwise it paints when painting is enabled. The flags isUGUITouched, InRotateRole, isPainting
 * and m_PaintWorked carry each drag from Started to Finished, where a drag that painted marks the
 * hair updated and records the color index. Show slides in the color plate and shows a two-finger
 * guide, which the first rotation hides.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;
using TabTale;

public class HairSalonRotateControl : TabTale.GameView 
{
    [SerializeField]
    private HairSalonRoleControl m_RoleControl;

    [SerializeField]
    private HairSalonUIControl m_UIControl;

    [Inject]
    public GameGlobalData m_GameData { get; set; }
    [Inject]
    public TwoFingerDragGestureSignal twoDragGestureSignal { get; set; }
    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    [SerializeField]
    private HairPaintColorControl m_PaintControl;

    public BoxCollider m_RotateCollider;

    [SerializeField]
    private GameObject m_ColorPlate;

    [SerializeField]
    private GameObject m_Guide_Left;

    [SerializeField]
    private GameObject m_Guide_Right;

    private bool isUGUITouched;

    private bool paintEnalbe;
    /// <summary>
    /// Gates every Paint and PaintEnd call in OnPaintDrag.
    /// </summary>
    public void SetPaintEnable(bool value)
    {
        paintEnalbe = value;
    }
   
    /// <summary>
    /// Teardown drops both gesture listeners, just as SetRotateEnable(false) does.
    /// </summary>
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        twoDragGestureSignal.RemoveListener(OnTwoFingerDrag);
        dragGestureSignal.RemoveListener(OnPaintDrag);
    }

    public void SetRotateEnable(bool enable)
    {
        if (enable)
        {
            twoDragGestureSignal.AddListener(OnTwoFingerDrag);
            dragGestureSignal.AddListener(OnPaintDrag);
        }
        else
        {
            twoDragGestureSignal.RemoveListener(OnTwoFingerDrag);
            dragGestureSignal.RemoveListener(OnPaintDrag);
        }

    }

    private void OnTwoFingerDrag(DragGesture pDragGesture)
    {

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // Whether the drag began over UI is captured once at the start and holds for the
                // whole gesture.
                isUGUITouched = IsUITouched;
                break;
            case ContinuousGesturePhase.Updated:
                if (!isUGUITouched)
                {
                    // Turns the role around the Y axis by half the horizontal move, negated, so a
                    // DeltaMove.x of 100 turns it by -50 degrees.
                    m_RoleControl.Role.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                }
                break;
            case ContinuousGesturePhase.Finished:
                isUGUITouched = false;
                break;
        }
    }


    public bool IsUITouched
    {
        get
        {
            // On iPhone and Android the check uses the first touch's finger id; elsewhere it uses
            // the mouse pointer.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }
    }

    private bool InRotateRole;
    private bool m_PaintWorked = false;
    private void OnPaintDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                {
                        // The rotate collider is tested only at the start. If the drag began
                        // outside it, the collider stays disabled until Finished turns it back on.
                        InRotateRole = CCCollider.IsTouchCollider(TallenorMainController.UICamera,m_RotateCollider);

                    if (!InRotateRole)
                    {
                        m_RotateCollider.enabled = false;
                    }
                    isUGUITouched = IsUITouched;
                    // m_PaintWorked is reset for each drag, so Finished reacts only to paint done
                    // in this drag.
                    m_PaintWorked = false;
                    if (paintEnalbe)
                    {
                        // The start point is painted even for a drag that began on the collider,
                        // as long as painting is enabled.
                        Paint(pDragGesture);
                    }
                }
                break;
            case ContinuousGesturePhase.Updated:
                {
                    if (isUGUITouched)
                        break;
                    // isPainting is only set in the paint branch, so a drag that began on the
                    // collider rotates on every update, and any other drag paints when enabled.
                    if (InRotateRole && !isPainting)
                        RotateRole(pDragGesture);
                    else
                    {
                        if (paintEnalbe)
                        {
                            Paint(pDragGesture);
                            isPainting = true;
                        }
                    }
                }
                break;
            case ContinuousGesturePhase.Finished:
                {
                    if (paintEnalbe)
                    {
                        m_PaintControl.PaintEnd();
                    }
                    isUGUITouched = false;
                    InRotateRole = false;
                    isPainting = false;
                    m_RotateCollider.enabled = true;
                    // Only a drag that actually changed paint marks the hair updated and records
                    // the color index.
                    if (m_PaintWorked)
                    {
                        m_RoleControl.SetHairUpdatred();
                        m_UIControl.RecordPaintColorIndex();
                    }
                }
                break;
        }
    }

    private bool isPainting;
    private void RotateRole(DragGesture pDragGesture)
    {
        m_RoleControl.Role.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
        // The first rotation hides the collider's Image and the guide once; nothing in this class
        // resets isRotated.
        if (!isRotated)
        {
            m_RotateCollider.GetComponent<Image>().enabled = false;
            isRotated = true;
            HideGuide();
        }
    }

    private bool isRotated = false;
    private bool sendGold = false;
    private void Paint(DragGesture pDragGesture)
    {
        // With no paint data selected in the UI control, the drag paints nothing.
        if (m_UIControl.PaintData == null)
            return;
        // The speed is the squared length of this frame's move, so a move of (3, 4) gives 25.
        float pSpeed = Vector2.SqrMagnitude(pDragGesture.DeltaMove);
        bool worked = m_PaintControl.Paint(pDragGesture.Position, pSpeed);
        if (worked)
        {
            m_PaintWorked = true;
            
            TallenorAudio.PlaySound("sound_effect/spa_01_cleanser", false);

            // The star score for HairColor is granted only for the first successful paint, since
            // sendGold is never reset here.
            if (!sendGold)
            {
                sendGold = true;
                m_UIControl.StarScore(HairsalonCategory.HairColor);
            }
        }
    }

    public void Show()
    {
        // Moves the color plate to local y 0 over 0.3 seconds, then shows the guide.
        LeanTween.moveLocalY(m_ColorPlate, 0, 0.3f).onComplete = ShowGuide;
    }

    private CCGuideManager m_Guide;
    public void ShowGuide()
    {
        // The guide is created under the color plate on first use and reused afterwards.
        if (m_Guide == null)
        {
            m_Guide = CCGuideManager.Create(m_ColorPlate.transform);
        }
        m_Guide.ShowFinger(m_Guide_Left.transform.position, m_Guide_Right.transform.position);
    }

    public void HideGuide()
    {
        if (m_Guide != null)
        {
            m_Guide.HideFinger();
        }
    }
}
