/*
 * A tool that the player presses and drags over patient ailments. Pressing hides the resting icon
 * and shows a drag copy. Each drag move probes the point under the copy's "target" child for
 * ClinicSickItemView entries whose itemId matches this tool. Spray and cotton fade a wound's alpha
 * a little on each move until it clears. Other tools, apart from Perspective, remove the ailment
 * on first contact. When cureSickCount reaches SickCount, the tool is marked done in the shared
 * clinic data and shows its completion badge. An injected drag signal switches CanDraged on and
 * off from outside.
 */
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ClinicItemView : ZenmeNia.TallenorUIDragButton
{
    [SerializeField] GameObject mainShowIcon;
    [SerializeField] GameClinicItemId itemID;
    public GameClinicItemId ItemID
    {
        get { return itemID; }
    }
    [SerializeField] GameObject completeObj;

    [SerializeField] GameObject bounsPanel;
    [SerializeField] GameObject starParPerfab;
    
    [Inject]
    public TallenorClinicData clinicData { get; set; }

    [Inject]
    public ClinicTipsSignal clinicTipsSignal { get; set; }

    [Inject]
    public ClinicHandSignal clinicHandSignal { get; set; }

    [Inject]
    public ClinicResetAnim resetAnim { get; set; }

    [Inject]
    public ClinicPlayAnim clinicPlayAnimSignal { get; set; }

    [Inject]
    public ClinicItemDragSingal itemDragSignal { get; set; }

    [Inject]
    public ClinicPlayWinAnim clinicPlayWinAnim { get; set; }

    [Inject]
    public ClinicItemComplete clinicItemComplete { get; set; }

    GameObject trigger;
    public Vector3 offset;
    /// <summary>
    /// Position of bounsPanel, captured in Start for the Perspective tool only. The press and every
    /// drag move snap the panel back to it.
    /// </summary>
    private Vector3 bounsDefaulePanel;
    [SerializeField]
    private int SickCount = 1;
    public int speed = 5;
    /// <summary>
    /// Set from outside through UpdateDragState. While false, press, drag start, drag move and drag
    /// end all return early, although drag end still stops the looping sounds first.
    /// </summary>
    protected bool CanDraged = true;
    /// <summary>
    /// Set when a real drag starts, so the release branch of OnButtonPress skips restoring the
    /// icon. The next press resets it.
    /// </summary>
    private bool isDrag;
    private int cureSickCount;

    protected override void AddListeners()
    {
        base.AddListeners();
        itemDragSignal.AddListener(this.UpdateDragState);
        // The completion badge starts hidden, and OnCompleted uses its active flag to show it only
        // once.
        completeObj.SetActive(false);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        itemDragSignal.RemoveListener(this.UpdateDragState);
    }

    protected override void Start()
    {
        base.Start();
        if (itemID == GameClinicItemId.Perspective)
        {
            bounsDefaulePanel = bounsPanel.transform.position;
        }
        // Registers this tool and its object with the shared clinic data before the resting state
        // is shown.
        clinicData.AddTreatItems(itemID, gameObject);
        showNormalState(true);
        // The drag copy needs a child named "target", because .gameObject on a missing child
        // throws here. That child's world position is the probe point used in OnCCDragMove.
        trigger = m_DragTrans.transform.Find("target").gameObject;
    }

    protected override void OnButtonPress(bool press)
    {
        if (!CanDraged)
        {
            return;
        }

        base.OnButtonPress(press);
        // Once the base press handling reports m_InDrag, the rest is skipped, so the tip signal
        // and icon swap run only for plain presses and releases.
        if (m_InDrag)
        {
            return;
        }
        clinicTipsSignal.Dispatch(itemID, press);
        if (press)
        {
            isDrag = false;
            resetAnim.Dispatch(true);
            showNormalState(false);
            if (clickAudio.FirstUsed)
            {
                ZenmeNia.TallenorAudio.PlaySound(clickAudio.First, false);
            }
            else
            {
                ZenmeNia.TallenorAudio.PlaySound(clickAudio.Second, false);
            }
            if (itemID == GameClinicItemId.Spray)
            {
                
                ZenmeNia.TallenorAudio.PlayOnTarget(gameObject, "sound_effect/hospital_05_spray",true);
            }
            if (itemID == GameClinicItemId.Perspective)
            {
              
                ZenmeNia.TallenorAudio.PlayOnTarget(gameObject, "sfx/hospital_07_xray_moving", true);
            }
            // Puts the drag copy under the pointer and then subtracts offset. OnCCDragMove applies
            // the same shift after the base move, so the copy keeps the same distance from the
            // pointer throughout.
            m_DragTrans.position = CCTool.GetScreenToUIWorldPos(Input.mousePosition);
            m_DragTrans.localPosition -= offset;
            if (itemID == GameClinicItemId.Perspective)
            {
                bounsPanel.transform.position = bounsDefaulePanel;
            }
        }
        else if (!isDrag)
        {

            if (itemID == GameClinicItemId.Spray || itemID == GameClinicItemId.Perspective)
            {
                ZenmeNia.TallenorAudio.StopOnTarget(gameObject);
            }
            showNormalState(true);
            resetAnim.Dispatch(false);
        }
    }

    void showNormalState(bool normalState)
    {
        mainShowIcon.SetActive(normalState);
        m_DragTrans.gameObject.SetActive(!normalState);
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!CanDraged)
        {
            return;
        }
        isDrag = true;
        base.OnCCDragStart(eventData);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!CanDraged)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        m_DragTrans.localPosition -= offset;
        // Once clinicData marks this tool complete, drag moves stop looking for ailments.
        if (!clinicData.GetClinicItemState(itemID)) {
            List<ClinicSickItemView> SickItems = CCCollider.GetComponents<ClinicSickItemView>(ZenmeNia.TallenorMainController.UICamera, ZenmeNia.TallenorMainController.UICamera.WorldToScreenPoint(trigger.transform.position));
            if (SickItems != null && SickItems.Count > 0)
            {
                for (int i = 0; i < SickItems.Count; i++)
                {
                    // Only the first ailment whose itemId matches this tool is treated on each
                    // move.
                    if (SickItems[i].itemId == itemID)
                    {
                        OnHitCurePos(SickItems[i]);
                        break;
                    }
                }
            }
        }
        if (itemID == GameClinicItemId.Perspective)
        {
            bounsPanel.transform.position = bounsDefaulePanel;
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        // The looping sounds stop before the CanDraged check, so they end even if dragging was
        // switched off mid-gesture.
        if (itemID == GameClinicItemId.Spray || itemID == GameClinicItemId.Perspective)
        {
           ZenmeNia.TallenorAudio.StopOnTarget(gameObject);
        }
        if (!CanDraged)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
    }

    void UpdateDragState(bool canDrag)
    {
       
        // When dragging is switched back on after being off, StopDrag runs first on any drag still
        // held.
        if (!CanDraged && canDrag)
        {
            StopDrag(null);
        }
        CanDraged = canDrag;
        if (itemID == GameClinicItemId.Spray && itemID == GameClinicItemId.Cotton)
        {
            return;
        }
        // On re-enable, a tool whose cure count has reached SickCount is marked complete.
        // Perspective never counts cures, so it completes only if clinicData already marks it
        // done.
        if (canDrag)
        {
            if (cureSickCount == SickCount)
            {
                clinicData.SetClinicItemState(itemID, true);
                OnCompleted();
            }
            if (itemID == GameClinicItemId.Perspective) {
                if (clinicData.GetClinicItemState(itemID))
                {
                    OnCompleted();
                }
            }
        }
    }
    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();

        showNormalState(true);
        resetAnim.Dispatch(false);
    }

    void OnHitCurePos(ClinicSickItemView item)
    {
        if (item.itemId != itemID)
        {
            return;
        }

        // Spray and cotton keep their tip showing because the same wound is hit over many moves
        // until it fades.
        if (itemID != GameClinicItemId.Spray && itemID != GameClinicItemId.Cotton)
        {
            clinicTipsSignal.Dispatch(itemID, false);
        }

        clinicPlayAnimSignal.Dispatch(itemID);
        switch (itemID)
        {
            case GameClinicItemId.Spray:
            case GameClinicItemId.Cotton:
                ClearScarAndHurtProgress(item);
                break;
            // Perspective only plays its animation. It removes nothing and leaves cureSickCount
            // unchanged.
            case GameClinicItemId.Perspective:

                break;
            default:
                cureSickCount += 1;
                Destroy(item.gameObject);
                // IceBag and Pill hide the drag copy after a cure. If the copy has an
                // IDragItemAnim, the block below shows it again to play.
                if (itemID == GameClinicItemId.IceBag || itemID == GameClinicItemId.Pill)
                {
                    m_DragTrans.gameObject.SetActive(false);
                }
                break;
            
        }
        IDragItemAnim dragAnim = m_DragTrans.GetComponent<IDragItemAnim>();

        if (dragAnim != null)
        {
            m_DragTrans.gameObject.SetActive(true);
            dragAnim.Play();
            if (itemID == GameClinicItemId.Perspective) {
                ZenmeNia.TallenorAudio.StopOnTarget(gameObject);
            }
        }
    }

    private void ClearScarAndHurtProgress(ClinicSickItemView SickItemData)
    {
       
        var newColor = SickItemData.woundObj.transform.GetComponent<Renderer>().material.color;
        // With speed 5 and a 60 fps frame (deltaTime about 0.0167), alpha drops by about 0.083 per
        // move. A fully opaque wound therefore falls below 0.1 after about 11 moves that touch it.
        newColor.a -= speed * Time.deltaTime;
        newColor.a = Mathf.Clamp(newColor.a, 0, 1);
        SickItemData.woundObj.GetComponent<Renderer>().material.color = newColor;
        // Below 0.1 the wound counts as cleared. Alpha is forced to 0, a star effect is spawned at
        // the ailment's local position under the same parent, and the ailment is destroyed.
        if (newColor.a <= 0.1f)
        {
            newColor.a = 0;
            SickItemData.woundObj.GetComponent<Renderer>().material.color = newColor;
            GameObject go = ZenmeNia.TallenorLoad.Instantiate(starParPerfab, SickItemData.transform.parent, ZenmeNia.TallenorLoad.TransStayOption.Local);
            go.transform.localPosition = SickItemData.transform.localPosition;
            go.transform.localScale = Vector3.one;
            ZenmeNia.TallenorAudio.PlayOnTarget(go, "sfx/hospital_01_cotton_swabs_success", false);
            Destroy(SickItemData.gameObject);
            cureSickCount += 1;
            // After the first cotton cure, the drag copy's image is swapped to the cotton_swab
            // sprite from Resources.
            if (cureSickCount == 1) {
                if (SickItemData.itemId == GameClinicItemId.Cotton) {
                    m_DragTrans.GetComponentInChildren<UnityEngine.UI.Image>().sprite = UnityEngine.Resources.Load<Sprite>("cotton_swab");
                }
            }
            // Reaching the count here also ends the drag and dispatches itemDragSignal with true,
            // which runs UpdateDragState(true) on every listening tool.
            if (cureSickCount == SickCount)
            {
                clinicData.SetClinicItemState(itemID, true);
                OnCompleted();
                this.OnCCDragEnd(null);
                itemDragSignal.Dispatch(true);
            }
        }
    }

    void OnCompleted()
    {
        if (completeObj.activeSelf)
        {
            return;
        }

        // Callers set this tool's state in clinicData before calling this, so the current tool is
        // already counted when isAllComplete is read.
        if (clinicData.isAllComplete)
        {
            clinicPlayWinAnim.Dispatch();
        }

        // The badge pops in by scaling from zero to one over 0.3 seconds with an overshooting
        // ease.
        completeObj.transform.localScale = Vector3.zero;
        completeObj.SetActive(true);
        ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_07, false);
        ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_15, false);
        LeanTween.scale(completeObj, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
       
        clinicItemComplete.Dispatch();
    }
}
