/*
 * Binds the intro data and two signals after base init and unbinds them before base cleanup, in
 * the same order.
 */
using ZenmeNia;
using Game;

public class IntroSceneModule : TallenorSceneModuleBase {
	protected override void InitDatas ()
	{
		base.InitDatas ();
		this.Bind<IntroData> ();
		this.Bind<GameDanceSkillItemBtnClickSignal> ();
		this.Bind<ContestStepControlSignal> ();
	}
	protected override void CleanDatas ()
	{
		this.Unbind<IntroData> ();
		this.Unbind<GameDanceSkillItemBtnClickSignal> ();
		this.Unbind<ContestStepControlSignal> ();
		base.CleanDatas ();
	}
}
