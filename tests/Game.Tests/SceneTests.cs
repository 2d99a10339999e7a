/*
 * Checks scene switching through TallenorMainController.EnterScene and Boot.Enter. It covers which
 * data objects TallenorRoot binds for each scene and how the Spa scene lock reacts to the back
 * button and to a purchase. Frames or seconds are run after each switch so that scene managers
 * have started before the asserts. Button taps go through Boot.Tap, which the controller's
 * TouchEnable flag gates.
 */
using TabTale;
using UnityEngine;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class SceneTests
	{
		[Fact]
		public void StartEntersTheCoverAndEachVisitOfMapBindsItsOwnModuleData()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.Equal(TallenorSceneID.CoverPage, globalData.CurSceneID);
			// Contest data is bound for Map and not for the cover, so it is null here.
			Assert.Null(TallenorRoot.GetInstance<ContestData>());

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			EngineHost.RunFrames(2);
			ContestData contestData = TallenorRoot.GetInstance<ContestData>();
			Assert.NotNull(contestData);
			// Two lookups during one visit give the same instance.
			Assert.Same(contestData, TallenorRoot.GetInstance<ContestData>());
			Assert.NotNull(TallenorRoot.GetInstance<RankPopupCloseSignal>());

			TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			EngineHost.RunFrames(2);
			// Leaving Map unbinds both its data and its signal.
			Assert.Null(TallenorRoot.GetInstance<ContestData>());
			Assert.Null(TallenorRoot.GetInstance<RankPopupCloseSignal>());

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			// A second visit to Map must not hand back the instance from the first visit.
			Assert.NotSame(contestData, TallenorRoot.GetInstance<ContestData>());
			EngineHost.Stop();
		}

		[Fact]
		public void UnboughtSpaShowsItsLockAndClosingTheLockGoesBackToMap()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			string closedPopup = null;
			// Keeps the key of the last closed popup, so the test can tell which popup the back
			// presses shut.
			TallenorRoot.GetInstance<TallenorPopupClosedSignal>().AddListener(key => closedPopup = key);
			// Spa is not bought on a fresh start, so entering it raises the lock manager and sets
			// the mini store to the Spa product.
			Boot.Enter(TallenorSceneID.Spa, scene => new GameObject("Spa").AddComponent<SpaSceneManager>());
			EngineHost.RunSeconds(1f);
			Assert.NotNull(Object.FindObjectOfType<GameSceneLockManager>());
			Assert.Equal(TallenorStoreID.Spa, MiniStoreManager.MiniStoreID);

			BackButtonService backButton = TallenorRoot.GetInstance<BackButtonService>();
			// Presses back once per second until the lock is gone or the scene has left Spa; the
			// number of presses this takes is not fixed.
			while (Object.FindObjectOfType<GameSceneLockManager>() != null && globalData.CurSceneID == TallenorSceneID.Spa)
			{
				backButton.HandleBackButtonPress();
				EngineHost.RunSeconds(1f);
			}
			Assert.Equal("SceneLockPopup", closedPopup);
			Assert.Equal(TallenorSceneID.Map, globalData.CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void BuyingTheSpaWhileItsLockIsUpLiftsTheLockAndTheSceneGoesOn()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Boot.Enter(TallenorSceneID.Spa, scene => new GameObject("Spa").AddComponent<SpaSceneManager>());
			EngineHost.RunSeconds(1f);
			Assert.NotNull(Object.FindObjectOfType<GameSceneLockManager>());

			// Marking Spa as bought while the lock is up removes the lock within a second, and the
			// scene stays on Spa instead of returning to Map.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Spa);
			EngineHost.RunSeconds(1f);
			Assert.Null(Object.FindObjectOfType<GameSceneLockManager>());
			Assert.Equal(TallenorSceneID.Spa, globalData.CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void ButtonClickReachesTheSceneByNameOrIdUnlessTouchIsOff()
		{
			GameRecordStateModel record = Boot.Start();
			Boot.Enter(TallenorSceneID.CoverPage, scene => new GameObject("CoverPage").AddComponent<GameCoverSceneManage>());
			EngineHost.RunFrames(3);
			// The cover is reached through a button named SkipStory, and the Gym below through a
			// button ID.
			TallenorUINormalButton skipStory = new GameObject("SkipStory").AddComponent<TallenorUINormalButton>();

			// With touch off, the tap must not reach the cover, so the flow step is not 100.
			TallenorMainController.Instance.TouchEnable = false;
			Boot.Tap(skipStory);
			Assert.NotEqual(100, record.FlowStep);

			TallenorMainController.Instance.TouchEnable = true;
			Boot.Tap(skipStory);
			Assert.Equal(100, record.FlowStep);
			Assert.True(TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver);

			Boot.Enter(TallenorSceneID.Gym, scene => new GameObject("Gym").AddComponent<GymSceneManager>());
			EngineHost.RunFrames(3);
			Boot.Tap(Boot.IdButton(TallenorUIButtonID.Common_Back));
			// Common_Back in Gym leads to Map.
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}
	}
}
