/*
 * Plays a staged reveal for a popup and blocks closing until the reveal ends. Init runs from Start
 * before the base start logic. It sets the mask and texts to alpha 1/255, parks the images away
 * from their final spots and hides the close button. ShowPopup then runs Show, which brings in
 * each piece in turn and only at the end allows closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;

namespace Game
{
    public class GameComeSoonPopup : TallenorGenericPopupBase
    {
        private bool m_CanClose = false;

        [SerializeField]
        private Image m_Mask;
        [SerializeField]
        private GameObject m_Image_01;
        [SerializeField]
        private GameObject m_Image_02;
        [SerializeField]
        private GameObject m_Image_03;
        [SerializeField]
        private Text m_Text_01;
        [SerializeField]
        private Text m_Text_02;
        [SerializeField]
        private GameObject m_Close;

        private float m_Time = 0.7f;

        protected override void ShowPopup()
        {
            StartCoroutine(Show());
        }

        protected override void Start()
        {
            Init();

            base.Start();
        }


        private void Init()
        {
            m_Mask.color = new Color(0, 0, 0, 1 / 255f);

            m_Image_01.transform.SetLocal_Y(620);
            m_Image_02.transform.SetLocal_X(1000);
            m_Image_03.transform.SetLocal_X(1000);

            m_Text_01.color = new Color(1, 1, 1, 1 / 255f);
            m_Text_02.color = new Color(1, 1, 1, 1 / 255f);

            m_Close.SetActive(false);
        }

        private IEnumerator Show()
        {
            // Each step waits out its tween before the next begins. The 0.5 s mask fade plus five
            // steps of m_Time (0.7 s) gives 4.0 s before the close button appears.
            LeanTween.value(1, 255, 0.5f).setOnUpdate((float value) =>
            {
                m_Mask.color = new Color(0, 0, 0, value / 255f);
            });
            yield return new WaitForSeconds(0.5f);

            LeanTween.moveLocalY(m_Image_01, 0, m_Time);
            yield return new WaitForSeconds(m_Time);

            LeanTween.moveLocalX(m_Image_02, 0, m_Time);
            yield return new WaitForSeconds(m_Time);

            // The third image stops at x 306, not at 0 like the second.
            LeanTween.moveLocalX(m_Image_03, 306, m_Time);
            yield return new WaitForSeconds(m_Time);

            LeanTween.value(1, 255, m_Time).setOnUpdate((float value) =>
            {
                m_Text_01.color =new Color(1, 1, 1, value / 255f);
            });
            yield return new WaitForSeconds(m_Time);

            LeanTween.value(1, 255, m_Time).setOnUpdate((float value) =>
            {
                m_Text_02.color = new Color(1, 1, 1, value / 255f);
            });

            yield return new WaitForSeconds(m_Time);

            m_Close.SetActive(true);

            OnShowFinished();
            m_CanClose = true;
        }

        /// <summary>
        /// Clicks are ignored until Show sets m_CanClose at its very end.
        /// </summary>
        protected override void CloseBtnClick()
        {
            if (!m_CanClose)
                return;

            ClosePopup();
        }
    }
}
