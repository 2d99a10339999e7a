/*
 * Covers services around the game: the consent form, achievement reporting behind the age gate,
 * the song list popup, the rate-us popup, localized labels and a purchase report. Several tests
 * capture log output with Boot.Log around an action and search it for fixed strings, so those
 * strings must match what the services write. Save-related checks start again on a kept data
 * folder, the same way the save tests do.
 */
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
		[Fact]
		public void ConsentFormWaitsForTheMapAndItsChoiceIsKeptAcrossStarts()
		{
			string data = Boot.NewDataFolder();
			Boot.Start(data);
			ConsentData consent = new GameObject("ConsentData").AddComponent<ConsentData>();
			// The consent data is made ready before any map exists, and five frames later no form
			// is shown, so the form waits for the Map scene.
			consent.TestConsentFormReady();
			EngineHost.RunFrames(5);
			Assert.Null(UnityEngine.Object.FindObjectOfType<ConsentForm>());

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			new GameObject("Map").AddComponent<GameMapSceneManager>();
			EngineHost.RunFrames(5);
			// Accepting on the map sets PA consent. A later start on the same folder reads PA,
			// while a start on a fresh folder gives NPA.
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
			// The same call runs three times: before any age is set, at age 10 and at age 14. Only
			// the last run may log progress.
			string before = Boot.Log(() => GameCenterData.Instance.SetWinBattleAchievements());
			TallenorGcGpgsService.Instance.SetAgeGateAge(10);
			string young = Boot.Log(() => GameCenterData.Instance.SetWinBattleAchievements());
			TallenorGcGpgsService.Instance.SetAgeGateAge(14);
			string allowed = Boot.Log(() => GameCenterData.Instance.SetWinBattleAchievements());

			Assert.DoesNotContain("SocialService: progress", before);
			Assert.DoesNotContain("SocialService: progress", young);
			// 30 is the progress value that the win-battle call is expected to report.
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
			// The subscription flag is set before the popup opens, and the popup's song items are
			// read after that.
			GameMusicData.Instance.SetStatusFlag(GameMusicStatusFlags.AppleMusicSubscription, true);
			TallenorMainController.ShowPopup("GameMusicPopup");
			EngineHost.RunFrames(5);

			// Only items that carry song data count, so rows without a song are left out.
			GameMusicSongItem[] items = UnityEngine.Object.FindObjectsOfType<GameMusicSongItem>().Where(i => i.SongData != null).ToArray();
			string country = GameMusicData.Instance.CountryCode;
			// The list holds exactly the songs available in the device's country. It also holds
			// fewer than the full list, so the country filter removed at least one song.
			Assert.Equal(GameMusicData.Instance.SongList.Count(s => s.isAvaliableInCountry(country)), items.Length);
			Assert.True(items.Length < GameMusicData.Instance.SongList.Count);

			// Tapping the first item marks a song as picked in the stage data and stores that
			// item's track ID.
			Boot.Tap(items[0]);
			StageDesignData stage = TallenorRoot.GetInstance<StageDesignData>();
			Assert.True(stage.havePickedSong);
			Assert.Equal(items[0].SongData.trackId, stage.pickedSongInfo.SongId);
			EngineHost.Stop();
		}

		private static void EnterContest()
		{
			TallenorMainController.EnterScene(TallenorSceneID.Contest);
			new GameObject("Contest").AddComponent<ContestSceneManager>();
			EngineHost.RunFrames(5);
		}

		[Fact]
		public void RateUsIsAskedOnceAfterTaskFour()
		{
			GameRecordStateModel record = Boot.Start();
			// Completing task 4 is what this test sets up before the first contest visit.
			TallenorRoot.GetInstance<GameTaskStateModel>().AddCompleteTaskById(4);
			string first = Boot.Log(EnterContest);
			Assert.Contains("ShowPopup Panel_RateUSPop", first);
			Assert.Equal(1, record.RateusShowedTimes);

			// A second contest visit must not show the rate-us popup again.
			string second = Boot.Log(EnterContest);
			Assert.DoesNotContain("Panel_RateUSPop", second);
			EngineHost.Stop();
		}

		[Fact]
		public void ChineseDeviceGetsItsSaleLabelAndTitleFontAndHidesEnglishOnlyTexts()
		{
			Boot.Start();
			System.Globalization.CultureInfo old = System.Globalization.CultureInfo.CurrentUICulture;
			// Switches the UI culture to zh-CN and restores the old one in finally, so later tests
			// keep their culture even when an assert fails.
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
				// Two frames let the three components run and read the culture.
				EngineHost.RunFrames(2);

				Assert.Equal("5 折", saleText.text);
				// The title must get the font held in the component's m_FontForChinese field.
				Assert.Same(Boot.Get<Font>(font, "m_FontForChinese"), titleText.font);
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
			string log = Boot.Log(() =>
			{
				// Frames run inside the logged action, so whatever the demo script logs when it
				// starts is captured.
				new GameObject("AppsFlyerDemo").AddComponent<AppsFlyerDemoScript>();
				EngineHost.RunFrames(2);
			});
			Assert.Contains("Reporting purchase of 555 USD to AppsFlyer", log);
			EngineHost.Stop();
		}
	}
}
