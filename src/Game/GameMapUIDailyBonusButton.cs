/*
 * Controls the map's daily bonus button, which appears while a daily gift is available and opens
 * the daily bonus popup. Polling begins only when StartCheckProgress is called. The coroutine
 * waits for the end of the first frame, then checks once per second, showing or hiding the body
 * object and opening the popup automatically. A static flag records that the popup was opened, so
 * every instance skips the automatic open until the gift becomes unavailable and clears the flag.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using DG.Tweening;
using ZenmeNia;

namespace Game
{
    public class GameMapUIDailyBonusButton : TallenorUINormalButton
    {
        [Header("Body Entity")]
        [SerializeField]
        private GameObject m_BodyGo;


        ITallenorTimerData m_TimerData;
        Coroutine WaitDailyBonusCoroutine;



        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public TallenorPopupClosedSignal popupCloseSignal { get; set; }

        [Inject]
        public TallenorGlobalRecordModel globalRecordModel { get; set; }

        [Inject]
        public GameTaskStateModel taskStateModel { get; set; }



        private GameDailyBonusGLD dailyBonusGLD;
        private DailyBonusPopupView dailyBonusPopup;

        protected override void AddListeners()
        {
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
        }

        /// <summary>
        /// Static, so it is shared by every instance of this button and outlives any one of them.
        /// </summary>
        private static bool pupupShowed = false;

        protected override void Start()
        {
            base.Start();

            // The body starts hidden; only the polling coroutine shows it.
            m_BodyGo.SetActive(false);
            dailyBonusGLD = TallenorRoot.GetInstance<GameGLDData>().dailyBonusGld;

        }


        public void StartCheckProgress()
        {
            // Polling is skipped only when the session number is below 2 and task 4 is not
            // completed; e.g. session 1 with task 4 done still polls.
            if (globalRecordModel.SessionNumber < 2 && !taskStateModel.IsTaskCompleted(4))
            {
                return;
            }

            WaitDailyBonusCoroutine = StartCoroutine(WaitDailyBonus());
        }

        protected override void OnClick()
        {
            // When another popup is showing, the click returns before setting the flag, so the
            // automatic call in the loop tries again a second later.
            if (TallenorMainController.isPopupShowing)
            {
                return;
            }
            base.OnClick();
            // The stored popup reference stops a second popup from being created while it is
            // non-null.
            if (dailyBonusPopup == null && dailybonusEnabled)
            {
                pupupShowed = true;
                dailyBonusPopup = DailyBonusPopupView.Create();
            }
        }

        IEnumerator WaitDailyBonus()
        {
            yield return new WaitForEndOfFrame();

            while (true)
            {

                if (m_BodyGo.activeSelf)
                {
                    // When the gift is no longer available, the body hides and the flag clears, so
                    // the next available gift opens the popup automatically again.
                    if (!dailybonusEnabled)
                    {
                        pupupShowed = false;
                        m_BodyGo.SetActive(false);
                    }
                    else if (!pupupShowed)
                    {
                        OnClick();
                    }
                }
                else if (dailybonusEnabled)
                {
                    m_BodyGo.SetActive(true);
                    if (!pupupShowed)
                    {
                        OnClick();
                    }
                }
                yield return new WaitForSeconds(1f);

            }

        }

        bool dailybonusEnabled
        {
            get
            {
                return DailyBonusData.Instance.DailyGiftAvailable;
            }
        }

    }
}
