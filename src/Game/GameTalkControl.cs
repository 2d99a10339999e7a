/*
 * Shows one judge line at a time and funnels every way of ending it into Close. ShowTalk first
 * closes any open bubble without reporting, then picks the bubble and text for the type,
 * subscribes to finger-up and starts the timer. Close undoes both subscriptions, hides the bubble
 * and clears m_CurTalk. m_CurTalk, m_CurType and m_CloseCoroutine are the state these paths share.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The contest judge's speech bubble. Each DanceDialogType has its own bubble object; showing
    /// one hides the other. The bubble closes after m_CloseTime seconds, on a finger-up or by
    /// HideTalk, and then tells GameTalkDialogCloseSignal which talk ended.
    /// </summary>
    public class GameTalkControl : TabTale.GameView
    {
        [SerializeField]
        private GameObject m_VideoTalk;
        [SerializeField]
        private GameObject m_ResultTalk;
        [SerializeField]
        private Text m_VideoText;
        [SerializeField]
        private Text m_ResultText;
        [SerializeField]
        private float m_CloseTime = 5f;

        [Inject]
        public GameTalkDialogCloseSignal talkDialogCloseSignal { get; set; }

        [Inject]
        public UpEventSignal upEventSignal { get; set; }

        private GameObject m_CurTalk;
        private DanceDialogType m_CurType;
        private Coroutine m_CloseCoroutine;

        public bool DialogIsShow
        {
            get { return m_CurTalk != null && m_CurTalk.activeSelf; }
        }

        public void ShowTalk(string pText, DanceDialogType pType)
        {
            // A replaced talk ends silently, so no close signal is sent for it, and its finger-up
            // listener is removed before being added again.
            Close(false);
            bool tIsVideo = pType == DanceDialogType.DanceDialog_DanceVideo;
            m_CurType = pType;
            m_CurTalk = tIsVideo ? m_VideoTalk : m_ResultTalk;
            Text tText = tIsVideo ? m_VideoText : m_ResultText;
            tText.text = pText;
            m_CurTalk.SetActive(true);
            upEventSignal.AddListener(OnFingerUp);
            m_CloseCoroutine = StartCoroutine(CloseAfterTime());
        }

        public void HideTalk()
        {
            Close(true);
        }

        private IEnumerator CloseAfterTime()
        {
            yield return new WaitForSeconds(m_CloseTime);
            // The handle is cleared first so Close does not try to stop the coroutine that is
            // finishing.
            m_CloseCoroutine = null;
            Close(true);
        }

        private void OnFingerUp(FingerUpEvent pEvent)
        {
            Close(true);
        }

        private void Close(bool pReport)
        {
            // With no open bubble, repeated or late closes do nothing and dispatch nothing.
            if (m_CurTalk == null)
            {
                return;
            }
            upEventSignal.RemoveListener(OnFingerUp);
            if (m_CloseCoroutine != null)
            {
                StopCoroutine(m_CloseCoroutine);
                m_CloseCoroutine = null;
            }
            m_CurTalk.SetActive(false);
            m_CurTalk = null;
            if (pReport)
            {
                // m_CurType survives the clearing of m_CurTalk, so the report names the talk just
                // closed.
                talkDialogCloseSignal.Dispatch(m_CurType);
            }
        }

        protected override void OnDestroy()
        {
            // Covers destruction while a bubble is still open and subscribed.
            upEventSignal.RemoveListener(OnFingerUp);
            base.OnDestroy();
        }
    }
}
