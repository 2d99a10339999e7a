/*
 * Declares the makeup scene's UI signals and binds them, along with MakeupGlobalData, into the
 * module's injection context. Setup binds after the base calls, and teardown unbinds before them,
 * so cleanup runs in reverse order.
 */
using UnityEngine;
using ZenmeNia;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Game
{
	public class MakeupCategoryClickSignal : Signal<MakeupCategoryButton>
	{

	}

	public class MakeupItemDragStartSignal : Signal<MakeupItemButton>
	{

	}

	public class MakeupItemClickSignal : Signal<MakeupItemButton> { }

	//Signals regist
	public class GameMakeupSceneModule:TallenorMakeupSceneModule
	{
		protected override void InitSignals()
		{
			base.InitSignals ();
			Bind<MakeupCategoryClickSignal>();				//0.1 菜单选中
			Bind<MakeupItemDragStartSignal>();				//0.1 选项拖拽开始（会触发 doneSignal 即拖拽结束）
			Bind<MakeupItemClickSignal>();
		}

		protected override void CleanSignals()
		{
			Unbind<MakeupCategoryClickSignal>();
			Unbind<MakeupItemDragStartSignal>();
			Unbind<MakeupItemClickSignal> ();
			base.CleanSignals ();
		}

		protected override void InitDatas()
		{
			base.InitDatas ();
			// Gives both scene classes a shared MakeupGlobalData, through which sceneFinished and
			// the used-new-items list travel.
			Bind<MakeupGlobalData> ();
		}

		protected override void CleanDatas()
		{
			Unbind<MakeupGlobalData>();
			base.CleanDatas ();
		}
	}
}
