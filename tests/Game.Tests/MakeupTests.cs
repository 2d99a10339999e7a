/*
 * Drives the makeup scene the way a finger would. Each test starts the game, builds the scene's
 * scripts under one "Makeup" root with EnterMakeup, then taps buttons or strokes items and checks
 * the paint signals, the gold bar, the saved makeup data and the popups. Stroke calls the item's
 * pointer handlers directly and feeds TallenorMakeupControl.Paint the face coordinates itself, so
 * painting never depends on a raycast. Tap waits a second after every press and Stroke three, so
 * the UI's responses have run before the next assertion. Each test ends with EngineHost.Stop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TabTale;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class MakeupTests
	{
		/// <summary>Enters the makeup scene with its scene scripts: the manager with its makeup
		/// control and panel, the coin dropper and the gold score bar.</summary>
		private static void EnterMakeup()
		{
			Boot.Enter(TallenorSceneID.Makeup, scene =>
			{
				Boot.AddStarBar();
				GameObject root = new GameObject("Makeup");
				root.AddComponent<MakeupNewControl>();
				GameMakeupUIControl panel = root.AddComponent<GameMakeupUIControl>();
				// Both lists are made as children named after the panel's members and handed to
				// the panel under that same name, so the strings must match its members exactly.
				foreach (string list in new[] { "m_CategoryScroll", "m_ItemScroll" })
				{
					Boot.Set(panel, list, Boot.Child(root, list).AddComponent<TallenorScrollControl>());
				}
				root.AddComponent<GameMakeupFaceAndEyeSceneManage>();
			});
			EngineHost.RunSeconds(1.5f);
		}

		/// <summary>
		/// GameObject.Find returns null when no active object has the name, so a missing button
		/// fails here with a NullReferenceException rather than with an assertion.
		/// </summary>
		private static T Find<T>(string name) where T : Component
		{
			return GameObject.Find(name).GetComponent<T>();
		}

		private static void Tap(TallenorUINormalButton button)
		{
			Boot.Tap(button);
			EngineHost.RunSeconds(1f);
		}

		/// <summary>Drags the item out of the list and strokes it across the face texture from one
		/// point to another (the points the finger's ray would hit), then lets go.</summary>
		private static void Stroke(MakeupItemButton item, Vector2 fromUV, Vector2 toUV)
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			// The drag starts at the screen origin and moves 120 pixels up, which lifts the item
			// out of the list before any painting.
			data.position = Vector2.zero;
			item.OnPointerDown(data);
			item.OnBeginDrag(data);
			data.position = new Vector2(0f, 120f);
			item.OnDrag(data);
			TallenorMakeupControl control = Object.FindObjectOfType<TallenorMakeupControl>();
			// i runs from 0 to 10, so Paint is called eleven times in tenths of the way; for (0.4,
			// 0.3) to (0.6, 0.3) that is x = 0.40, 0.42, …, 0.60, which is why the test expects 11
			// paint signals.
			for (int i = 0; i <= 10; i++)
			{
				control.Paint(Vector2.Lerp(fromUV, toUV, i / 10f));
				item.OnDrag(data);
			}
			item.OnEndDrag(data);
			item.OnPointerUp(data);
			EngineHost.RunSeconds(3f);
		}

		private static bool Selected(string item)
		{
			// Selection is read from whether the button's m_Selected child object is active.
			return Boot.Get<GameObject>(Find<MakeupItemButton>(item), "m_Selected").activeSelf;
		}

		[Fact]
		public void StrokesAndTapsPutLipstickOnWithStarsForEachNewShadeAndClearTakesItOff()
		{
			Boot.Start();
			EnterMakeup();
			GoldScoreBarView bar = Object.FindObjectOfType<GoldScoreBarView>();
			int painted = 0;
			// Eyebrow is only a starting value that differs from Lipstick, so the later check
			// proves the end signal really fired with the lipstick category.
			TallenorMakeupCategory ended = TallenorMakeupCategory.Eyebrow;
			TallenorRoot.GetInstance<TallenorMakeupPaintSignal>().AddListener((uv, category) => painted++);
			TallenorRoot.GetInstance<TallenorMakeupPaintEndSignal>().AddListener(category => ended = category);

			Tap(Find<MakeupCategoryButton>("Lipstick"));
			MakeupItemButton lipstick = Find<MakeupItemButton>("makeup_lipstick_003");
			Stroke(lipstick, new Vector2(0.4f, 0.3f), new Vector2(0.6f, 0.3f));
			Assert.Equal(TallenorMakeupCategory.Lipstick, ended);
			Assert.Equal(11, painted);
			Assert.Equal(35, bar.value);
			// A second stroke with the same shade leaves the bar at 35, so the bar rises only for
			// a shade not yet used; shade 006 then brings it to 70.
			Stroke(lipstick, new Vector2(0.4f, 0.35f), new Vector2(0.6f, 0.35f));
			Assert.Equal(35, bar.value);

			Tap(Find<MakeupItemButton>("makeup_lipstick_006"));
			EngineHost.RunSeconds(3f);
			Assert.Equal(70, bar.value);
			// The worn makeup must hold a lipstick entry with index 6, the shade just tapped.
			Assert.Contains(TallenorRoot.GetInstance<GameGlobalData>().GetCurRoleMakeupData, worn => worn.m_CurMakeupCategory == TallenorMakeupCategory.Lipstick && worn.m_Index == 6);
			Assert.True(Selected("makeup_lipstick_006"));

			// Clearing selects the empty shade 000 and deselects 006.
			Tap(Object.FindObjectOfType<MakeupClearButton>());
			Assert.True(Selected("makeup_lipstick_000"));
			Assert.False(Selected("makeup_lipstick_006"));
			EngineHost.Stop();
		}

		[Fact]
		public void TheGestureHandAimsAtTheChosenCategoryStopsOnATouchAndRestartsFromTheNearestItem()
		{
			Boot.Start();
			EnterMakeup();
			GameObject guide = Boot.Child(GameObject.Find("Makeup"), "GestureGuide");
			GameObject hand = Boot.Child(guide, "makeupGestureMove");
			Image image = hand.AddComponent<Image>();
			MakeupGestureMove move = hand.AddComponent<MakeupGestureMove>();
			Boot.Child(guide, "m_LipPos").transform.position = new Vector3(0.5f, -1f, 0f);
			guide.AddComponent<MakeupGestureManager>();
			// Two frames give the gesture manager time to start before the category tap.
			EngineHost.RunFrames(2);

			Tap(Find<MakeupCategoryButton>("Lipstick"));
			// The hand's target is the m_LipPos anchor placed at (0.5, -1, 0) above.
			Assert.Equal(new Vector3(0.5f, -1f, 0f), move.m_ToPos);
			EngineHost.RunSeconds(4.5f);
			Assert.True(image.enabled);
			TallenorRoot.GetInstance<DownEventSignal>().Dispatch(new FingerDownEvent());
			Assert.False(image.enabled);
			TallenorRoot.GetInstance<UpEventSignal>().Dispatch(new FingerUpEvent());
			EngineHost.RunSeconds(3.1f);
			// 3.1 seconds after the finger is lifted, the hand must sit exactly on one of the
			// panel's item buttons.
			Assert.Contains(Object.FindObjectOfType<GameMakeupUIControl>().ButtonList, item => item.transform.position == hand.transform.position);
			EngineHost.Stop();
		}

		[Fact]
		public void LockedItemsAreRefusedUntilBoughtOrTheirSemesterAndLockedCategoriesUntilAVideo()
		{
			Boot.Start();
			EnterMakeup();
			MakeupItemClickSignal clicks = TallenorRoot.GetInstance<MakeupItemClickSignal>();
			int applied = 0;
			clicks.AddListener(button => applied++);
			Tap(Find<MakeupCategoryButton>("Lipstick"));

			// Item 002 opens the mini store for AllItems and item 001 opens the semester popup;
			// neither reaches the click signal, so applied stays 0.
			Tap(Find<MakeupItemButton>("makeup_lipstick_002"));
			Assert.Equal(TallenorStoreID.AllItems, MiniStoreManager.MiniStoreID);
			Tap(Find<MakeupItemButton>("makeup_lipstick_001"));
			Assert.NotNull(GameObject.Find("RequestSemesterPopup"));
			Assert.Equal(0, applied);

			Tap(Find<MakeupCategoryButton>("Cheek"));
			Assert.Null(GameObject.Find("makeup_cheek_000"));
			// This listener answers every rewarded-ad request with a success at once, so the next
			// tap on the locked cheek category unlocks it and its items appear.
			TallenorRoot.GetInstance<RequestRewardedAdsSignal>().AddListener(ad => TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, ad));
			Tap(Find<MakeupCategoryButton>("Cheek"));
			Assert.NotNull(GameObject.Find("makeup_cheek_000"));

			Tap(Find<MakeupCategoryButton>("Lipstick"));
			// Once AllItems is marked bought, the same item 002 goes through and is the first
			// click the signal sees.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.AllItems);
			Tap(Find<MakeupItemButton>("makeup_lipstick_002"));
			Assert.Equal(1, applied);
			EngineHost.Stop();
		}
	}
}
