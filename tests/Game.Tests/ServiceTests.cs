using System;
using System.IO;
using System.Linq;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class ServiceTests
	{
		private static string Log(Action action)
		{
			TextWriter old = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(old);
			}
			return log.ToString();
		}

		[Fact]
		public void ConsentFormWaitsForTheMapAndItsChoiceIsKeptAcrossStarts()
		{
			string data = Boot.NewDataFolder();
			Boot.Start(data);
			ConsentData consent = new GameObject("ConsentData").AddComponent<ConsentData>();
			consent.TestConsentFormReady();
			EngineHost.RunFrames(5);
			Assert.Null(UnityEngine.Object.FindObjectOfType<ConsentForm>());

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			new GameObject("Map").AddComponent<GameMapSceneManager>();
			EngineHost.RunFrames(5);
			UnityEngine.Object.FindObjectOfType<ConsentForm>().OnClickConsentAccept();
			EngineHost.RunSeconds(1f);

			Boot.Start(data);
			Assert.Equal(ConsentType.PA, PSDKMgr.Instance.GetConsentService().GetConsent());
			Boot.Start();
			Assert.Equal(ConsentType.NPA, PSDKMgr.Instance.GetConsentService().GetConsent());
			EngineHost.Stop();
		}

		[Fact]
		public void AchievementIsReportedOnlyWhenTheAgeGateAllowsSignIn()
		{
			Boot.Start();
			string before = Log(() => GameCenterData.Instance.SetWinBattleAchievements());
			TallenorGcGpgsService.Instance.SetAgeGateAge(10);
			string young = Log(() => GameCenterData.Instance.SetWinBattleAchievements());
			TallenorGcGpgsService.Instance.SetAgeGateAge(14);
			string allowed = Log(() => GameCenterData.Instance.SetWinBattleAchievements());

			Assert.DoesNotContain("SocialService: progress", before);
			Assert.DoesNotContain("SocialService: progress", young);
			Assert.Contains("SocialService: progress 30 for achievement", allowed);
			EngineHost.Stop();
		}

		[Fact]
		public void SongListHoldsTheCountrysSongsAndPickingOneSetsItForTheShow()
		{
			Boot.Start();
			TallenorMainController.EnterScene(TallenorSceneID.Show);
			new GameObject("Show").AddComponent<ShowSceneManager>();
			EngineHost.RunFrames(5);
			GameMusicData.Instance.SetStatusFlag(GameMusicStatusFlags.AppleMusicSubscription, true);
			TallenorMainController.ShowPopup("GameMusicPopup");
			EngineHost.RunFrames(5);

			GameMusicSongItem[] items = UnityEngine.Object.FindObjectsOfType<GameMusicSongItem>().Where(i => i.SongData != null).ToArray();
			string country = GameMusicData.Instance.CountryCode;
			Assert.Equal(GameMusicData.Instance.SongList.Count(s => s.isAvaliableInCountry(country)), items.Length);
			Assert.True(items.Length < GameMusicData.Instance.SongList.Count);

			((UnityEngine.EventSystems.IPointerClickHandler)items[0]).OnPointerClick(null);
			StageDesignData stage = TallenorRoot.GetInstance<StageDesignData>();
			Assert.True(stage.havePickedSong);
			Assert.Equal(items[0].SongData.trackId, stage.pickedSongInfo.SongId);
			EngineHost.Stop();
		}

		[Fact]
		public void RateUsIsAskedOnceAfterTaskFour()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			TallenorRoot.GetInstance<GameTaskStateModel>().AddCompleteTaskById(4);
			string first = Log(() =>
			{
				TallenorMainController.EnterScene(TallenorSceneID.Contest);
				new GameObject("Contest").AddComponent<ContestSceneManager>();
				EngineHost.RunFrames(5);
			});
			Assert.Contains("ShowPopup Panel_RateUSPop", first);
			Assert.Equal(1, record.RateusShowedTimes);

			string second = Log(() =>
			{
				TallenorMainController.EnterScene(TallenorSceneID.Contest);
				new GameObject("Contest").AddComponent<ContestSceneManager>();
				EngineHost.RunFrames(5);
			});
			Assert.DoesNotContain("Panel_RateUSPop", second);
			EngineHost.Stop();
		}

		[Fact]
		public void ChineseDeviceGetsItsSaleLabelAndTitleFontAndHidesEnglishOnlyTexts()
		{
			Boot.Start();
			System.Globalization.CultureInfo old = System.Globalization.CultureInfo.CurrentUICulture;
			System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
			try
			{
				GameObject sale = new GameObject("Sale");
				Text saleText = sale.AddComponent<Text>();
				sale.AddComponent<BigsaleChangeLangguage>();
				GameObject title = new GameObject("Title");
				Text titleText = title.AddComponent<Text>();
				ChangeTitleFont font = title.AddComponent<ChangeTitleFont>();
				GameObject english = new GameObject("EnglishOnly");
				english.AddComponent<Text>();
				english.AddComponent<HideGameobjectBylanguage>();
				EngineHost.RunFrames(2);

				Assert.Equal("5 折", saleText.text);
				Assert.Same(typeof(ChangeTitleFont).GetField("m_FontForChinese", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(font), titleText.font);
				Assert.False(english.activeSelf);
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentUICulture = old;
			}
			EngineHost.Stop();
		}

		[Fact]
		public void AppsFlyerPurchaseReportGoesThroughTheEditorServiceToTheLog()
		{
			Boot.Start();
			string log = Log(() =>
			{
				new GameObject("AppsFlyerDemo").AddComponent<AppsFlyerDemoScript>();
				EngineHost.RunFrames(2);
			});
			Assert.Contains("Reporting purchase of 555 USD to AppsFlyer", log);
			EngineHost.Stop();
		}

		[Fact]
		public void PausePopupStopsGameTimeUntilResumed()
		{
			Boot.Start();
			Time.timeScale = 2f;
			PausePopup.CreatePapupPopup("Popup/PausePopup");
			EngineHost.RunFrames(2);
			Assert.Equal(0f, Time.timeScale);

			GameObject.Find("PausePopup").transform.Find("Resume").GetComponent<TallenorUINormalButton>().OnPointerClick(null);
			EngineHost.RunFrames(30);
			Assert.Equal(2f, Time.timeScale);
			Assert.Null(GameObject.Find("PausePopup"));
			Time.timeScale = 1f;
			EngineHost.Stop();
		}
	}
}
