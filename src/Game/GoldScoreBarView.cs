using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// The scene's gold score bar (0 to 100). Collected gold adds to it; the first time it fills,
    /// the scene score is set to 100 and the round counts as won (FinishedStarCompleteSignal).
    /// </summary>
    public class GoldScoreBarView : GameView
    {
        public const int MaxValue = 100;

        [Inject]
        public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [SerializeField]
        private Image m_FillImage;
        [SerializeField]
        private Text m_ScoreText;

        private int m_Value;
        private bool m_IsFull;

        /// <summary>
        /// Shown score; setting it only updates the display.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                m_Value = Mathf.Clamp(value, 0, MaxValue);
                if (m_FillImage != null)
                {
                    m_FillImage.fillAmount = m_Value / (float)MaxValue;
                }
                if (m_ScoreText != null)
                {
                    m_ScoreText.text = string.Format("{0}/{1}", m_Value, MaxValue);
                }
            }
        }

        public void AddScore(int pValue)
        {
            value = m_Value + pValue;
            gameGlobalData.m_SceneScore = m_Value;
            if (m_Value >= MaxValue && !m_IsFull)
            {
                m_IsFull = true;
                finishedStarCompleteSignal.Dispatch();
            }
        }
    }
}
