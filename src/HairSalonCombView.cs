/*
 * Drives a comb that the player drags over a collider. On drag start the icon takes the drag pose,
 * and while the pointer is over m_Collider each move adds time-scaled progress. When progress
 * reaches tempValue, combing stops accepting input. Drag end restores the normal pose and clears
 * the sound flag.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class HairSalonCombView : HairSalonBaseItem
{
    [SerializeField]
    Collider m_Collider;

    [SerializeField]
    Transform m_IconTrans;

    [SerializeField]
    Transform m_NormalStateTrans;

    [SerializeField]
    Transform m_DragStateTrans;

    private Camera UICamera;

    float value = 0;

    private bool m_SoundInPlay;
    bool isCanDrag = true;
    int tempValue = 1;
    float speed = 1f;

    protected override void Awake()
    {
        base.Awake();
        UICamera = GameObject.Find("Camera_UI").GetComponent<Camera>();
    }
    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);

        m_IconTrans.transform.localPosition = m_DragStateTrans.localPosition;
        m_IconTrans.transform.localEulerAngles = m_DragStateTrans.localEulerAngles;
    }
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        if (!isCanDrag)
        {
            return;
        }

        // The hit result both switches the sound flag and gates progress, so moves outside the
        // collider add nothing.
        bool hitEnable = CCCollider.GetHitEnable(m_Collider, eventData.position, UICamera);
        PlaySound(hitEnable);
        if (hitEnable)
        {
            CombProgress();
        }
    }
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        m_IconTrans.transform.localPosition = m_NormalStateTrans.localPosition;
        m_IconTrans.transform.localEulerAngles = m_NormalStateTrans.localEulerAngles;
        PlaySound(false);
    }
    private void CombProgress()
    {
        // With speed 1 and tempValue 1, progress fills after one second of accumulated on-collider
        // moves, about 60 moves at 60 frames per second; the clamp lands the value exactly on
        // tempValue, so the equality test holds.
        value += speed * Time.deltaTime;
        value = Mathf.Clamp(value , 0, tempValue);
        if(value == tempValue)
        {
            ShowBugPop();
        }
    }

    private void ShowBugPop()
    {
        value = 0;
        // From here on OnCCDragMove returns early, so combing cannot restart.
        isCanDrag = false;
        PlaySound(false);
    }


    private void PlaySound(bool enable)
    {
        // A repeated request for the same state is ignored, so only changes update the flag.
        if (m_SoundInPlay == enable)
        {
            return;
        }
        m_SoundInPlay = enable;
    }
}
