/*
 * Binds the empty GODTestData type after base data setup and unbinds it before base cleanup, so
 * the two steps run in reverse order.
 */
using UnityEngine;
using ZenmeNia;
using strange.extensions.context.api;

namespace Game
{
	public class GODTestData
	{
		
	}

	public class GODTestSceneModule : TallenorSceneModuleBase
	{
		protected override void InitDatas ()
		{
			base.InitDatas ();
			Bind<GODTestData>();
		}

		protected override void CleanDatas ()
		{
			Unbind<GODTestData>();
			base.CleanDatas ();
		}
	}
}
