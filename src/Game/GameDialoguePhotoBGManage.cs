/*
 * Slides a top bar and a bottom bar between two vertical positions with LeanTween. Create loads
 * the prefab under a parent and puts both bars at their start positions, and Show and Hide then
 * run as coroutines that wait until their tweens end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
	public class GameDialoguePhotoBGManage : TabTale.GameView
    {
        private const string PhotoDialogueBGPath = "GameDialoguePhotoBGManage";

        /// <summary>
        /// Init and Hide both use this Y for the top bar, and Show moves it 130 units down to
        /// TopBGPosY.
        /// </summary>
        private const float TopBGInitPosY = 65f;
        private const float TopBGPosY = -65f;

        /// <summary>
        /// The bottom bar starts here, and Show moves it 160 units up to BottomBGPosY.
        /// </summary>
        private const float BottomBGInitPosY = -110f;
        private const float BottomBGPosY = 50f;
		
		[SerializeField] private GameObject m_TopBGObj;
		[SerializeField] private GameObject m_BottomBGObj;

        /// <summary>
        /// Each tween and each wait uses this one duration, so a coroutine ends when its tweens do.
        /// </summary>
        private const float AniTime = .8f;


		public static GameDialoguePhotoBGManage Create(Transform parent)
        {
            var study = TallenorLoad.Instantiate<GameDialoguePhotoBGManage>(PhotoDialogueBGPath, parent, TallenorLoad.TransStayOption.Local);
            // Tweens start from the current position, so the bars are set to their start positions
            // before anyone calls Show.
            study.Init();

            return study;
        }
		 
		private void Init()
        {
            m_TopBGObj.transform.SetLocal_Y(TopBGInitPosY);
            m_BottomBGObj.transform.SetLocal_Y(BottomBGInitPosY);
        }

        public IEnumerator Show()
        {
            LeanTween.moveLocalY(m_TopBGObj, TopBGPosY, AniTime);
            LeanTween.moveLocalY(m_BottomBGObj, BottomBGPosY, AniTime);

            yield return new WaitForSeconds(AniTime);
        }

        public IEnumerator Hide()
        {
            LeanTween.moveLocalY(m_TopBGObj, TopBGInitPosY, AniTime);
            LeanTween.moveLocalY(m_BottomBGObj, BottomBGInitPosY, AniTime);

            yield return new WaitForSeconds(AniTime);
        }
    }

}
