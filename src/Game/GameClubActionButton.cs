/*
 * Drives one club action button that fills in random steps. Each ShowFillEffect adds one step to
 * the fill image, and once the image is nearly full the button ignores presses and clicks.
 * SetButtonEnable swaps all three images between normal and disabled sprites, and Show and Hide
 * pop the button in or out by scaling. Clicks that pass both checks go to the base button and
 * restart the particle burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
 
namespace Game
{
    public class GameClubActionButton : TallenorUINormalButton
    {
        [SerializeField]
        Image m_ImageBG;

        [SerializeField]
        Image m_ImageFull;

        [SerializeField]
        Image m_ImageIcon;

        [SerializeField]
        ClubActionStatus m_ActionStatus;

        [SerializeField]
        Sprite m_NormalBG;

        [SerializeField]
        Sprite m_DisableBG;

        [SerializeField]
        Sprite m_NormalFull;

        [SerializeField]
        Sprite m_DisableFull;

        [SerializeField]
        Sprite m_NormalIcon;

        [SerializeField]
        Sprite m_DisableIcon;

        [SerializeField]
        ParticleSystem m_ButtonParticle;

        float m_FillValue = 0.5f;

        bool m_CanClick = true;

        protected override void Start()
        {
            base.Start();

            m_ImageFull.fillAmount = 0;
            // Random.Range with ints excludes the upper bound, so n is 2, 3 or 4 and each step is
            // 1/2, 1/3 or 1/4 of the bar; with n = 3 the bar is full after three ShowFillEffect
            // calls.
            int n = UnityEngine.Random.Range(2, 5);
            m_FillValue = 1f / n;
            SetButtonEnable(true);
        }

        public void SetButtonEnable(bool enable)
        {
            m_CanClick = enable;
            ChangeStatus();
        }

        void ChangeStatus()
        {
            if (m_CanClick)
            {
                m_ImageBG.sprite = m_NormalBG;
                m_ImageFull.sprite = m_NormalFull;
                m_ImageIcon.sprite = m_NormalIcon;
            }
            else
            {
                m_ImageBG.sprite = m_DisableBG;
                m_ImageFull.sprite = m_DisableFull;
                m_ImageIcon.sprite = m_DisableIcon;
            }
            // SetNativeSize runs after the swap so each Image resizes to the sprite it now shows,
            // which can differ between the normal and the disabled art.
            m_ImageBG.SetNativeSize();
            m_ImageFull.SetNativeSize();
            m_ImageIcon.SetNativeSize();
        }

        public ClubActionStatus ActionStatus
        {
            get { return m_ActionStatus; }
        }

        public IEnumerator ShowFillEffect()
        {
            // Global touch input is off for the same 0.3 s the tween runs, then switched back on.
            TallenorMainController.Instance.TouchEnable = false;
            float start = m_ImageFull.fillAmount;
            float end = start + m_FillValue;
            LeanTween.value(start, end, 0.3f).setOnUpdate((float value) => {
                // Tweened values above 1 are clamped, so the fill never goes past full.
                if (value <= 1)
                {
                    m_ImageFull.fillAmount = value;
                }
                else
                {
                    m_ImageFull.fillAmount = 1;
                }
            });
            yield return new WaitForSeconds(0.3f);
            TallenorMainController.Instance.TouchEnable = true;
        }

        protected override void OnButtonPress(bool press)
        {
            if (!m_CanClick)
            {
                return;
            }
             
            if (IsFillAmount())
            {
                return;
            }

            base.OnButtonPress(press);
        }

        protected override void OnClick()
        {
            if (!m_CanClick)
            {
                return;
            }

            if (IsFillAmount())
            {
                return;
            }

            base.OnClick();

            // Stopping before Play restarts the particle effect from its beginning even if an
            // earlier burst is still running.
            m_ButtonParticle.Stop();
            m_ButtonParticle.Play();
        }

        public bool IsFillAmount()
        {
            // The 0.99 threshold counts rounding leftovers as full: three steps of 1/3 can add up
            // to 0.99999 rather than exactly 1.
            return m_ImageFull.fillAmount >= 0.99f;
        }

        public void Show()
        {
            LeanTween.scale(this.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        }

        public void Hide()
        {
            LeanTween.scale(this.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
        }
    }
}
