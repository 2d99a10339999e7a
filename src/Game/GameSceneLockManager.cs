/*
 * Extends the scene lock manager to keep a home button hidden from Start until the base class
 * reports that its show sequence has finished.
 */
using UnityEngine;
using ZenmeNia;
using Game;

namespace Game
{
    public class GameSceneLockManager : SceneLockManager
    {
        [SerializeField]
        private GameObject m_HomeButton;

        protected override void Start()
        {
            m_HomeButton.SetActive(false);
            base.Start();
        }
        
        protected override void OnShowFinished()
        {
            base.OnShowFinished();
                    
            m_HomeButton.SetActive(true);
        }
    }
}
