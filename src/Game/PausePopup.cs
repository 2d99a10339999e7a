using System;
using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Pause popup during a performance: while it is up, game time stands still and the scene's
    /// sounds are paused by the listeners of OnPopupOpen; closing it ("Resume", close or back)
    /// restores time and raises OnPopupClose; "Home" does the same at once and leaves for the Map.
    /// </summary>
    public class PausePopup : TallenorGenericPopupBase
    {
        public static event Action OnPopupOpen;
        public static event Action OnPopupClose;

        private float m_TimeScale = 1f;

        public static void CreatePapupPopup(string pPath)
        {
            TallenorMainController.ShowPopup(pPath, IModalMaskType.Masked, TallenorAudioID.None);
        }

        protected override void Init()
        {
            base.Init();
            m_TimeScale = Time.timeScale;
            Time.timeScale = 0f;
            if (OnPopupOpen != null)
            {
                OnPopupOpen();
            }
        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);
            switch (buttonName)
            {
                case "Resume":
                    CloseBtnClick();
                    break;
                case "Home":
                    ClosePopup();
                    GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
                    GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                    break;
            }
        }

        protected override void ClosePopup()
        {
            Time.timeScale = m_TimeScale;
            base.ClosePopup();
            if (OnPopupClose != null)
            {
                OnPopupClose();
            }
        }
    }
}
