/*
 * Slides a tray between serialized local positions. Show jumps to m_StartPos and moves to
 * m_TartetPos; Hide moves to m_EndPos; both run an optional action when the move ends. It also
 * hands out slot transforms by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaTrayView : MonoBehaviour
{
    [SerializeField] private Vector3 m_StartPos;
    [SerializeField] private Vector3 m_EndPos;
    [SerializeField] private Vector3 m_TartetPos;
    [SerializeField] private Transform[] m_IconPosTranses;

    public void Show(System.Action endAction = null)
    {
        transform.localPosition = m_StartPos;
        StartCoroutine(MoveTo(m_TartetPos, endAction));
    }

    public void Hide(System.Action endAction = null)
    {
        StartCoroutine(MoveTo(m_EndPos, endAction));
    }

    private IEnumerator MoveTo(Vector3 pos, System.Action endAction)
    {
        // Cancels any running tween on this object, so a new move takes over.
        LeanTween.cancel(gameObject);
        const float screenWidth = 768;
        // Time is 0.5 seconds per 768 units: a 768-unit move takes 0.5 seconds and a 384-unit move
        // takes 0.25.
        var moveTime = 0.5f * Vector3.Distance(this.transform.localPosition, pos) / screenWidth;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);

        if (endAction != null)
        {
            endAction();
        }
    }

    public Transform GetIconPosTrans(int index)
    {
        if (index >= 0 && index < m_IconPosTranses.Length)
        {
            return m_IconPosTranses[index];
        }

        // Out-of-range indices give null rather than throwing.
        return null;
    }
}
