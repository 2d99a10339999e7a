using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// The contest judge's speech bubble. Each DanceDialogType has its own bubble object; showing
    /// one hides the other, and the bubble stays until HideTalk.
    /// </summary>
    public class GameTalkControl : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_VideoTalk;
        [SerializeField]
        private GameObject m_ResultTalk;
        [SerializeField]
        private Text m_VideoText;
        [SerializeField]
        private Text m_ResultText;

        private GameObject m_CurTalk;

        public bool DialogIsShow
        {
            get { return m_CurTalk != null && m_CurTalk.activeSelf; }
        }

        public void ShowTalk(string pText, DanceDialogType pType)
        {
            HideTalk();
            bool tIsVideo = pType == DanceDialogType.DanceDialog_DanceVideo;
            m_CurTalk = tIsVideo ? m_VideoTalk : m_ResultTalk;
            Text tText = tIsVideo ? m_VideoText : m_ResultText;
            if (tText != null)
            {
                tText.text = pText;
            }
            if (m_CurTalk != null)
            {
                m_CurTalk.SetActive(true);
            }
        }

        public void HideTalk()
        {
            if (m_CurTalk != null)
            {
                m_CurTalk.SetActive(false);
            }
            m_CurTalk = null;
        }
    }
}
