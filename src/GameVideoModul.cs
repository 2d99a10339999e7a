/*
 * Module subclass whose init and clean steps only call the base versions.
 */
using ZenmeNia;

public class GameVideoModul : TallenorModuleBase
{
    private Game.GameRecordManage recordManager;

    protected override void InitObjects()
    {
        base.InitObjects();
    }

    protected override void CleanObjects()
    {
        base.CleanObjects();
    }
}
