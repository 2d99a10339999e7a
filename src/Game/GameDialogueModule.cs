using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Game-wide sub-module that provides the story dialogue control.
    /// </summary>
    public class GameDialogueModule : TallenorModuleBase
    {
        protected override void InitDatas()
        {
            base.InitDatas();
            Bind<GameDialogueControl>();
        }

        protected override void CleanDatas()
        {
            Unbind<GameDialogueControl>();
            base.CleanDatas();
        }
    }
}
