using strange.extensions.signal.impl;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Base of the mini store popup of one product (MiniStoreID, set by whoever opens it). Its
    /// opening is announced on popupShowSignal and reported with what opened the store; it closes
    /// once IsUnlocked, for a mini store once its product is owned.
    /// </summary>
    public class MiniStoreManager : TallenorGenericPopupBase
    {
        public static TallenorStoreID MiniStoreID = TallenorStoreID.AllItems;

        public readonly Signal<string> popupShowSignal = new Signal<string>();

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public TallenorStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

        protected virtual bool IsUnlocked
        {
            get { return gameGlobalData.IsPurchased(MiniStoreID); }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            popupShowSignal.AddListener(OnPopupShow);
            storeUpdateStateSignal.AddListener(OnStoreUpdate);
        }

        protected override void RemoveListeners()
        {
            popupShowSignal.RemoveListener(OnPopupShow);
            storeUpdateStateSignal.RemoveListener(OnStoreUpdate);
            base.RemoveListeners();
        }

        private void OnPopupShow(string pPopupKey)
        {
            System.Collections.Generic.Dictionary<string, object> tParams = new System.Collections.Generic.Dictionary<string, object>();
            tParams["storeName"] = pPopupKey;
            tParams["storeProduct"] = MiniStoreID.ToString();
            tParams["storeTrigger"] = GameFlurry.m_CurStoreTrigger.ToString();
            tParams["storeItem"] = GameFlurry.m_CurStoreItem;
            GameFlurry.LogEventDeltaDNA("storeOpened", tParams);
        }

        private void OnStoreUpdate()
        {
            if (IsUnlocked)
            {
                CloseBtnClick();
            }
        }
    }
}
