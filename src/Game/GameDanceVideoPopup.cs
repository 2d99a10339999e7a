/*
 * Runs a 15-second progress bar with LeanTween, lets the player pick one of three votes, and
 * closes the popup once the bar has finished and a vote has been cast. Two flags hold those two
 * conditions: m_PlayFinish is set when the tween completes, and m_CanClosePop is set by any vote
 * button. Whichever event comes second starts DelayClose, so the vote may come before or after the
 * bar ends. If the bar ends first, m_Tip stays visible until a vote arrives. The vote count
 * decides how many of the m_Vote objects are lit.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ZenmeNia;

namespace Game
{
    public class GameDanceVideoPopup : TallenorGenericPopupBase
    {
        [SerializeField]
        private GameObject[]m_Vote;
        [SerializeField]
        private GameObject m_PlayBtn;
        [SerializeField]
        private GameObject m_ReplayBtn;
        [SerializeField]
        private Text m_VideoName;
        [SerializeField]
        private Text m_VideoTime;
        [SerializeField]
        private Image m_VideoBar;
        [SerializeField]
        private Image m_VideoBar_01;
        [SerializeField]
        private GameObject m_Tip;
        [SerializeField]
        private RawImage m_RowImage;

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        private bool m_CanClosePop = false;
        private bool m_PlayFinish = false;

        /// <summary>
        /// Number of vote objects to light, from 0 (no vote yet) to 3; AddVote reads it after every
        /// button click.
        /// </summary>
        private int m_VoteNum = 0;

        /// <summary>
        /// Both video buttons start hidden. OnRecordVideoFinish reveals the replay button later.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            m_PlayBtn.SetActive(false);
            m_ReplayBtn.SetActive(false);

            ShowVideoBar();
        }

        /// <summary>
        /// 展示播放条的逻辑
        /// </summary>
        private void ShowVideoBar()
        {
            m_PlayFinish = false;
            // 播放条时间15秒之后,有TIP提示玩家跳出,和展示投票
            LeanTween.value(gameObject, 0, 15, 15.0f)
                     .setOnUpdate((float percent) =>
                     {
                         // The tweened value runs from 0 to 15, so the minutes part is always 00;
                         // for example 7.6 is cut to 7 and shown as "00:07".
                         m_VideoTime.text = string.Format("00:{0:D2}", (int)percent);
                         // The second bar leads the main bar by 0.1. At 13.5 it is already 0.9 +
                         // 0.1 = 1.0, and Unity clamps fillAmount to 1 after that.
                         m_VideoBar_01.fillAmount = (percent / 15.0f) + 0.1f;
                         m_VideoBar.fillAmount = percent / 15.0f;
                     })
                     .setOnComplete(() =>
                     {
                         // Once finished, a vote (earlier or later) triggers the delayed close.
                         m_PlayFinish = true;
                         // A vote already came in while the bar was running, so the close can
                         // start now.
                         if (m_CanClosePop)
                         {
                             StartCoroutine(DelayClose());
                         }
                         else
                         {
                             // No vote yet, so the tip asks for one; the vote branch below then
                             // hides it and starts the close.
                             m_Tip.SetActive(true);
                         }
                     });
        }

        /// <summary>
        /// Clears the RawImage texture before the base cleanup runs.
        /// </summary>
        protected override void Clean()
        {
            if (m_RowImage != null)
            {
                m_RowImage.texture = null;
            }

            base.Clean();
        }

        [Inject]
        public GameGlobalData GlobalData { get; set; }

        // 录制回放视频结束
        void OnRecordVideoFinish()
        {
            m_ReplayBtn.SetActive(true);

            // 播放结束,还没点击关闭按钮,这个时候不用隐藏,还会等到视频播放完毕才关闭popup
            if (m_CanClosePop)
            {
                m_Tip.SetActive(false);
                CloseBtnClick();
            }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);

            switch (buttonName)
            {
                // The three vote cases differ only in the count: each hides the tip and marks the
                // popup as closable.
                case "DanceVote01":
                    m_VoteNum = 1;
                    m_Tip.SetActive(false);
                    m_CanClosePop = true;
                    break;

                case "DanceVote02":
                    m_VoteNum = 2;
                    m_Tip.SetActive(false);
                    m_CanClosePop = true;
                    break;

                case "DanceVote03":
                    m_VoteNum = 3;
                    m_Tip.SetActive(false);
                    m_CanClosePop = true;
                    break;

                case "VideoPlay":				
                    break;

                case "VideoRePlay":
                    m_ReplayBtn.SetActive(false);
                    break;
            }

            // Handles a vote that arrives after the bar has finished; a vote that comes before is
            // handled in the tween's completion callback.
            if (m_CanClosePop && m_PlayFinish)
            {
                m_Tip.SetActive(false);
                StartCoroutine(DelayClose());
            }

            // Runs for every button, including play and replay, so the vote display is refreshed
            // with the current m_VoteNum each time.
            AddVote();
        }

        protected override void ClosePopup()
        {
            base.ClosePopup();
        }

        private void AddVote()
        {
            // Lights the first m_VoteNum entries. For example, m_VoteNum 2 with three objects
            // activates indices 0 and 1 and hides index 2.
            for(int i = 0; i < m_Vote.Length; i++)
            {
                if (i < m_VoteNum)
                {
                    m_Vote[i].SetActive(true);
                }
                else
                {
                    m_Vote[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Touch input on the main controller is off for the one-second wait, so no other input
        /// lands while the close is pending. Touch comes back on only after CloseBtnClick returns.
        /// </summary>
        IEnumerator DelayClose()
        {
            TallenorMainController.Instance.TouchEnable = false;
            yield return new WaitForSeconds(1.0f);
            CloseBtnClick();
            TallenorMainController.Instance.TouchEnable = true;
        }
    }
}
