/*
 * Registers the two emoji signals and the EmojiData model with the module base class. Each init
 * override binds its types before calling the base method, and each clean override unbinds the
 * same types before calling base.
 */
using ZenmeNia;
using UnityEngine;

public class EmojiModule : TallenorModuleBase
{
    public EmojiModule()
    {
    }

    protected override void InitSignals()
    {
        Bind<ControlEmojiPanelSignal>();
        Bind<ClickEmojiSingal>();

        base.InitSignals();
    }

    protected override void CleanSignals()
    {
        Unbind<ControlEmojiPanelSignal>();
        Unbind<ClickEmojiSingal>();

        base.CleanSignals();
    }

    protected override void InitDatas()
    {
        Bind<EmojiData>();
        
        base.InitDatas();
    }

    protected override void CleanDatas()
    {
        Unbind<EmojiData>();
        
        base.CleanDatas();
    }
}
