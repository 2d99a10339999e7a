using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Lock popup of a scene that needs a purchase. Once shown it opens the mini store of
    /// OpenMiniStoreID (the scene's pack). It closes by itself when a purchase unlocks the scene;
    /// "Store" reopens the mini store, while "Home" and closing it while still locked go back to
    /// the Map.
    /// </summary>
    public class SceneLockManager : MiniStoreManager
    {
        public static TallenorStoreID OpenMiniStoreID = TallenorStoreID.AllItems;

        protected override bool IsUnlocked
        {
            get { return !gameGlobalData.IsSceneLock(gameGlobalData.CurSceneID); }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            OpenMiniStore();
        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);
            switch (buttonName)
            {
                case "Store":
                    OpenMiniStore();
                    break;
                case "Home":
                    GoToMap();
                    break;
            }
        }

        protected override void ClosePopup()
        {
            base.ClosePopup();
            if (!IsUnlocked)
            {
                GoToMap();
            }
        }

        private void OpenMiniStore()
        {
            m_MainController.ShowMiniStorePopup(OpenMiniStoreID, TallenorMiniStoreOpenType.ItemClickMiniStore);
        }

        private void GoToMap()
        {
            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
            TallenorMainController.EnterScene(TallenorSceneID.Map);
        }
    }
}
