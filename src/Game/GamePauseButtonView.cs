/*
 * Button view that swaps its play and pause icons and pauses or resumes the whole game by setting
 * Unity's global Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GamePauseButtonView : ZenmeNia.TallenorUINormalButton
    {
        [SerializeField]
        private GameObject m_Pause;
        [SerializeField]
        private GameObject m_Play;
        [SerializeField]
        private Image m_IconImage;

        public void changeStatus(bool isPause)
        {
            if(isPause)
            {
                m_Play.SetActive(true);
                m_Pause.SetActive(false);

                // A time scale of 0 stops scaled time for every component in the game, not just
                // this view; unscaled time keeps running.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1.0f;

                m_Play.SetActive(false);
                m_Pause.SetActive(true);
            }
        }
    }
}
