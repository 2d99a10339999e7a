using System;
using strange.extensions.signal.impl;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Daily-bonus state and signals. One gift a day: it is available on any calendar day other
    /// than the one its last gift was taken on (kept in the record under LastGiftDayKey).
    /// </summary>
    public class DailyBonusData
    {
        public const string LastGiftDayKey = "DailyBonusLastGiftDay";

        private static readonly DailyBonusData s_Instance = new DailyBonusData();

        public static DailyBonusData Instance
        {
            get { return s_Instance; }
        }

        /// <summary>
        /// A day's tile was tapped (day index from 1).
        /// </summary>
        public Signal<int> clickBonusBtnSignal = new Signal<int>();

        /// <summary>
        /// Lays out the tiles: the current day (from 1) and whether today's gift can still be taken.
        /// </summary>
        public Signal<int, bool> initBonusBtnsSignal = new Signal<int, bool>();

        /// <summary>
        /// A day's gift was just taken.
        /// </summary>
        public Signal<int> updateBonusBtnSignal = new Signal<int>();

        public bool DailyGiftAvailable
        {
            get
            {
                GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
                return !record.HasKey(LastGiftDayKey) || record.GetInt(LastGiftDayKey) != Today;
            }
        }

        /// <summary>
        /// Records that today's gift has been taken.
        /// </summary>
        public void MarkGiftTaken()
        {
            TallenorRoot.GetInstance<GameRecordStateModel>().SetData(LastGiftDayKey, Today);
        }

        private static int Today
        {
            get { return (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay); }
        }
    }
}
