using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Daily bonus popup: a strip of day tiles over the reward calendar. The player is on the day
    /// after the last one taken (the calendar starts over after its last day); tapping that day's
    /// tile while today's gift is available gives its reward (XP, tickets, or a dress-up / makeup
    /// item) and marks the gift taken. When the popup closes, the reward flies to the map.
    /// </summary>
    public class DailyBonusPopupView : TallenorGenericPopupBase
    {
        private const string PrefabPath = "DailyBonusPopup";
        private const string DaysTakenKey = "DailyBonusDaysTaken";

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        private DailyRewardItemData m_TakenReward;

        public static DailyBonusPopupView Create()
        {
            return TallenorLoad.Instantiate<DailyBonusPopupView>(PrefabPath, TallenorMainController.Canvas_UI.transform, TallenorLoad.TransStayOption.Non);
        }

        private int CurDay
        {
            get
            {
                int tDays = recordStateModel.dailyRewardItemList.Count;
                return tDays == 0 ? 1 : recordStateModel.GetInt(DaysTakenKey) % tDays + 1;
            }
        }

        protected override void Init()
        {
            base.Init();
            DailyBonusData.Instance.initBonusBtnsSignal.Dispatch(CurDay, DailyBonusData.Instance.DailyGiftAvailable);
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            DailyBonusData.Instance.clickBonusBtnSignal.AddListener(OnDayClick);
        }

        protected override void RemoveListeners()
        {
            DailyBonusData.Instance.clickBonusBtnSignal.RemoveListener(OnDayClick);
            base.RemoveListeners();
        }

        private void OnDayClick(int pDay)
        {
            int tDay = CurDay;
            if (pDay != tDay || !DailyBonusData.Instance.DailyGiftAvailable || recordStateModel.dailyRewardItemList.Count < tDay)
            {
                return;
            }
            DailyRewardItemData tReward = recordStateModel.dailyRewardItemList[tDay - 1];
            switch (tReward.type)
            {
                case DailyRewardType.XP:
                    recordStateModel.CurSemesterPoint += tReward.count;
                    break;
                case DailyRewardType.Ticket:
                case DailyRewardType.Tickets3:
                    recordStateModel.ContestTickets += tReward.count;
                    break;
                case DailyRewardType.Dress:
                case DailyRewardType.Makeup:
                    if (!recordStateModel.dailyRewardDuMuList.Contains(tReward.itemId))
                    {
                        recordStateModel.dailyRewardDuMuList.Add(tReward.itemId);
                    }
                    break;
            }
            recordStateModel.SetData(DaysTakenKey, recordStateModel.GetInt(DaysTakenKey) + 1);
            DailyBonusData.Instance.MarkGiftTaken();
            m_TakenReward = tReward;
            DailyBonusData.Instance.updateBonusBtnSignal.Dispatch(tDay);
        }

        protected override void ClosePopup()
        {
            base.ClosePopup();
            if (m_TakenReward != null)
            {
                gameGlobalData.flyRewardIconSignal.Dispatch(m_TakenReward);
                m_TakenReward = null;
            }
        }
    }
}
