/*
 * Binds the skill-icon click signal and the dance studio data for injection when the scene module
 * sets up and unbinds them on cleanup, so the scene's [Inject] properties resolve.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;

namespace Game
{
	public class GameDanceStudioSceneModule : TallenorSceneModuleBase
	{
		protected override void InitSignals()
		{
			base.InitSignals();
			Bind<GameDanceStudioSkillIconBtnClickSignal>();
		}

		protected override void CleanSignals()
		{
			Unbind<GameDanceStudioSkillIconBtnClickSignal>();
			base.CleanSignals();
		}

		protected override void InitDatas()
		{
			base.InitDatas();
			Bind<GameDanceStudioData>();
		}

		protected override void CleanDatas()
		{
			base.CleanDatas();
			Unbind<GameDanceStudioData>();
		}
	}
}
