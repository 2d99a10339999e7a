/*
 * A next button that pops in with an elastic scale and then pulses, playing particles and
 * revealing a tip half a second later. Show and Hide are guarded by InShow, so repeated calls do
 * nothing. Hide stops both tweens and resets the scale before deactivating. Clicking hides the
 * tip.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameDanceNextButton : TallenorUINormalButton
    {
        [HideInInspector]
        public bool InShow;
        [SerializeField] private ParticleSystem m_ParticleSystem;
        [SerializeField] private GameObject m_Tip;
        /// <summary>
        /// int.MaxValue marks that no tween was started. The stored ids let a restart or a stop
        /// cancel earlier tweens on this object.
        /// </summary>
        private int m_loopID = int.MaxValue;
        private int m_scaleID = int.MaxValue;


        protected override void OnClick()
        {
            base.OnClick();
            HideTip();
        }

        private void PlayPingpong()
        {
            transform.localScale = Vector3.zero;
            if (m_loopID != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_loopID);
            }
            if (m_scaleID != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_scaleID);
            }
            // Scales from zero to one over 0.8 s. On completion it starts an endless ping-pong
            // between 1 and 1.1, with each leg taking 1 s.
            m_scaleID = LeanTween.scale(gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
            {
                m_loopID = LeanTween.scale(gameObject, Vector3.one * 1.1f, 1).setLoopPingPong().uniqueId;
            }).uniqueId;
            m_ParticleSystem.Play();
        }
        private void StopPingpong()
        {
            transform.localScale = Vector3.one;
            if (m_loopID != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_loopID);
            }
            if (m_scaleID != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_scaleID);
            }
        }
        public void Show()
        {
            if (InShow)
            {
                return;
            }
            InShow = true;
            // The object is activated before the coroutine starts, because Unity cannot start a
            // coroutine on an inactive object.
            gameObject.SetActive(true);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
            // The tip is hidden first, then shown again by ShowTip 0.5 s later.
            HideTip();
            PlayPingpong();
            StartCoroutine(TallenorWait.WaitForTime(0.5f, ShowTip));
        }
        public void ShowTip()
        {
            if (m_Tip != null)
            {
                m_Tip.SetActive(true);
            }
        }
        public void HideTip()
        {
            if (m_Tip != null)
            {
                m_Tip.SetActive(false);
            }
        }
        public void Hide()
        {
            if (!InShow)
            {
                return;
            }
            InShow = false;
            StopPingpong();
            gameObject.SetActive(false);
        }


    }
}
