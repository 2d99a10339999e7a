/*
 * Checks that a start binds one shared GameGlobalData, in which Spa maps to its own store product
 * and Map maps to AllItems. On a fresh start, Spa is locked and Map is open.
 */
using Game;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartModuleBindsGlobalDataWithPurchaseLockedSpa()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.NotNull(globalData);
			Assert.Same(globalData, TallenorRoot.GetInstance<GameGlobalData>());
			Assert.Equal(TallenorStoreID.Spa, globalData.GetSceneStoreID(TallenorSceneID.Spa));
			Assert.Equal(TallenorStoreID.AllItems, globalData.GetSceneStoreID(TallenorSceneID.Map));
			Assert.True(globalData.IsSceneLock(TallenorSceneID.Spa));
			Assert.False(globalData.IsSceneLock(TallenorSceneID.Map));
			UnityEngine.EngineHost.Stop();
		}
	}
}
