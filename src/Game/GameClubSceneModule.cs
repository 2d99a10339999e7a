/*
 * Registers the club scene's click signal and data for the length of the scene. The Clean methods
 * unbind exactly what the Init methods bound.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameClubSceneModule : TallenorSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            // GameClubSceneManage injects this signal through clubItemBtnClickSignal.
            Bind<GameClubItemBtnClickSignal>();
        }

        protected override void CleanSignals()
        {
            base.CleanSignals();
            Unbind<GameClubItemBtnClickSignal>();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
            Bind<GameClubData>();
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
            Unbind<GameClubData>();
        }
    }
 
}
