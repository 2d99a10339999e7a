/*
 * Declares three signal types for the contest scene, plus a scene module that registers its
 * signals, data objects and sub-modules. Each Init method binds the same types that its matching
 * Clean method unbinds. Signals and data are bound after their base setup. The video and emoji
 * sub-modules are added to the main controller before the base sub-module setup, and removed
 * before the base cleanup.
 */
using ZenmeNia;

/// <summary>
/// Carries the list item button and the select item button involved in one skill click.
/// </summary>
public class GameDanceSkillItemBtnClickSignal : strange.extensions.signal.impl.Signal<Game.GameDanceSkillListItemButton, Game.GameDanceSelectSkillItemButton> { }

/// <summary>
/// Carries the contest step that listeners, such as the ticket panel and the dance-type buttons,
/// react to.
/// </summary>
public class ContestStepControlSignal : strange.extensions.signal.impl.Signal<ContestStep> { }


public class GameTalkDialogCloseSignal : strange.extensions.signal.impl.Signal<DanceDialogType> {  }

public class ContestSceneModul : ZenmeNia.TallenorSceneModuleBase
{
    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<ContestStepControlSignal>();
        Bind<GameDanceSkillItemBtnClickSignal>();
        Bind<GameTalkDialogCloseSignal>();
        Bind<RequestShowEmojiSingal>();
        Bind<StageDesignData>();
        Bind<RankPopupCloseSignal>();
        Bind<GuideToEnterSceneSignal>();
        Bind<EmojiCloseSignal>();
    }

    protected override void CleanSignals()
    {
        base.CleanSignals();
        Unbind<ContestStepControlSignal>();
        Unbind<GameDanceSkillItemBtnClickSignal>();
        Unbind<GameTalkDialogCloseSignal>();
        Unbind<RequestShowEmojiSingal>();
        Unbind<EmojiCloseSignal>();
        Unbind<StageDesignData>();
        Unbind<RankPopupCloseSignal>();
        Unbind<GuideToEnterSceneSignal>();
    }

    protected override void InitDatas()
    {
        base.InitDatas();

        Bind<ContestData>();
        Bind<Game.TallenorDressupData>();
        Bind<DanceEffectData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<ContestData>();
        Unbind<Game.TallenorDressupData>();
        Unbind<DanceEffectData>();
    }

    protected override void InitSubModules()
    {
        ((TallenorModuleContainer)TallenorMainController.Instance).AddModule<GameVideoModul>();
        ((TallenorModuleContainer)TallenorMainController.Instance).AddModule<EmojiModule>();
        base.InitSubModules();
    }

    protected override void CleanSubModules()
    {
        TallenorMainController.Instance.RemoveModule<GameVideoModul>();
        TallenorMainController.Instance.RemoveModule<EmojiModule>();
        base.CleanSubModules();
    }
}
