using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class SceneTests
	{
		/// <summary>Puts the scene's manager in place when the engine loads it, as the scene file would.</summary>
		private static void PlaceOnLoad(string sceneName, Type manager)
		{
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == sceneName)
				{
					new GameObject(scene.name).AddComponent(manager);
				}
			};
		}

		private static void Tap(TallenorUINormalButton button)
		{
			button.OnPointerClick(new PointerEventData(EventSystem.current));
		}

		[Fact]
		public void StartEntersTheCoverAndEachVisitOfMapBindsItsOwnModuleData()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.Equal(TallenorSceneID.CoverPage, globalData.CurSceneID);
			Assert.Null(TallenorRoot.GetInstance<ContestData>());

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			EngineHost.RunFrames(2);
			ContestData contestData = TallenorRoot.GetInstance<ContestData>();
			Assert.NotNull(contestData);
			Assert.Same(contestData, TallenorRoot.GetInstance<ContestData>());
			Assert.NotNull(TallenorRoot.GetInstance<RankPopupCloseSignal>());

			TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			EngineHost.RunFrames(2);
			Assert.Null(TallenorRoot.GetInstance<ContestData>());
			Assert.Null(TallenorRoot.GetInstance<RankPopupCloseSignal>());

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			Assert.NotSame(contestData, TallenorRoot.GetInstance<ContestData>());
			EngineHost.Stop();
		}

		[Fact]
		public void UnboughtSpaShowsItsLockAndClosingTheLockGoesBackToMap()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			string closedPopup = null;
			TallenorRoot.GetInstance<TallenorPopupClosedSignal>().AddListener(key => closedPopup = key);
			PlaceOnLoad("Spa", typeof(SpaSceneManager));
			TallenorMainController.EnterScene(TallenorSceneID.Spa);
			EngineHost.RunSeconds(1f);
			Assert.NotNull(Object.FindObjectOfType<GameSceneLockManager>());
			Assert.Equal(TallenorStoreID.Spa, MiniStoreManager.MiniStoreID);

			BackButtonService backButton = TallenorRoot.GetInstance<BackButtonService>();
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
			PlaceOnLoad("Spa", typeof(SpaSceneManager));
			TallenorMainController.EnterScene(TallenorSceneID.Spa);
			EngineHost.RunSeconds(1f);
			Assert.NotNull(Object.FindObjectOfType<GameSceneLockManager>());

			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Spa);
			EngineHost.RunSeconds(1f);
			Assert.Null(Object.FindObjectOfType<GameSceneLockManager>());
			Assert.Equal(TallenorSceneID.Spa, globalData.CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void ButtonClickReachesTheSceneByNameOrIdUnlessTouchIsOff()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			PlaceOnLoad("CoverPage", typeof(GameCoverSceneManage));
			TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			EngineHost.RunFrames(3);
			TallenorUINormalButton skipStory = new GameObject("SkipStory").AddComponent<TallenorUINormalButton>();

			TallenorMainController.Instance.TouchEnable = false;
			Tap(skipStory);
			Assert.NotEqual(100, record.FlowStep);

			TallenorMainController.Instance.TouchEnable = true;
			Tap(skipStory);
			Assert.Equal(100, record.FlowStep);
			Assert.True(TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver);

			PlaceOnLoad("Gym", typeof(GymSceneManager));
			TallenorMainController.EnterScene(TallenorSceneID.Gym);
			EngineHost.RunFrames(3);
			TallenorUINormalButton back = new GameObject("BackButton").AddComponent<TallenorUINormalButton>();
			typeof(TallenorUINormalButton).GetField("m_UseButtonID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(back, true);
			typeof(TallenorUINormalButton).GetField("m_ButtonID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(back, TallenorUIButtonID.Common_Back);
			Tap(back);
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}
	}
}
