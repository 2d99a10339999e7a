/*
 * Shows a popup with the current video screenshot, holds it for three seconds, then shrinks and
 * spins it toward the TV image and closes. ShowPopup scales the panel in, and its tween completion
 * starts the timer and StartFlyTexture, which waits on timeCount. The close button only ends that
 * wait early. While the panel is entering or flying, the back button is not passed to the base
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

namespace Game
{
    public class CommonVideoSavedPopup : TallenorGenericPopupBase
    {
        [Inject]
        public GameGlobalData globalData { get; set; }

        public Image grayBg;
        public GameObject tvImage;
        public RawImage screenshotImage;

        private bool enableBackEvent = false;
        private float timeCount;

        protected override void Start()
        {
            base.Start();
            mNormalAniTime = 0.4f;
            screenshotImage.texture = globalData.curVideoScreenShot;
            globalData.SetRawImageAdjustUV(screenshotImage);
        }

        protected override void Clean()
        {
            grayBg = null;
            tvImage = null;
            // The screenshot texture is released from both the shared data and the RawImage before
            // the unload, so no reference here keeps it alive.
            globalData.curVideoScreenShot = null;
            screenshotImage.texture = null;
            screenshotImage = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            base.Clean();
        }

        protected override void ShowPopup()
        {
            enableBackEvent = false;
            m_ScaleParent.transform.localScale = Vector3.zero;

            gameObject.SetActive(true);

            LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                timeCount = Time.time + 3.0f;
                enableBackEvent = true;
                StartCoroutine(StartFlyTexture());
            });
        }

        /// <summary>
        /// Zeroing timeCount makes the wait loop in StartFlyTexture end on its next check, which
        /// starts the fly-out at once.
        /// </summary>
        protected override void CloseBtnClick()
        {
            timeCount = 0.0f;
        }

        private IEnumerator StartFlyTexture()
        {
            while (timeCount > Time.time)
            {
                yield return new WaitForEndOfFrame();
            }

            enableBackEvent = false;
            grayBg.color = Color.clear;
            // The move, a 720 degree spin and a shrink to a tenth run together. The wait of 0.5
            // seconds (0.4 + 0.1) lets them finish before ClosePopup.
            LeanTween.move(m_ScaleParent, tvImage.transform.position, mNormalAniTime).setIgnoreTimeScale(true);
            LeanTween.rotateZ(m_ScaleParent, 720.0f, mNormalAniTime).setIgnoreTimeScale(true);
            LeanTween.scale(m_ScaleParent, Vector3.one * 0.1f, mNormalAniTime - 0.05f).setIgnoreTimeScale(true);
            yield return new WaitForSeconds(mNormalAniTime + 0.1f);
            ClosePopup();
        }

        protected override bool OnBackButtonPress()
        {
            if (enableBackEvent == false)
            {
                return true;
            }
            return base.OnBackButtonPress();
        }
    }
}
