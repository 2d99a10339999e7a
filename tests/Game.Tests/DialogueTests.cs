/*
 * Tests story dialogs: the manager's ShowDialog and ShowChatDialog coroutines, the Map's story on
 * entry, closing all dialogs at once, and the timed talk bubble. ClickStoryDialog taps the
 * storyDialog button and runs 15 frames, and OpenItems counts the dialog items in the scene.
 * Several tests capture standard output with Boot.Log and keep only the lines starting with "Story
 * dialog ", to check which texts were shown and in what order.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class DialogueTests
	{
		private static void ClickStoryDialog()
		{
			Boot.Press("storyDialog");
			EngineHost.RunFrames(15);
		}

		private static int OpenItems()
		{
			return Object.FindObjectsOfType<TallenorStoryDialogItemControl>().Length;
		}

		private static IEnumerator Talk(TallenorStoryDialogManager manager, System.Collections.Generic.List<string> shown)
		{
			// Yielding each nested coroutine makes the right dialog start only after the left one
			// and its callback finish.
			yield return manager.StartCoroutine(manager.ShowDialog(TallenorStoryDialogDB.GeneralLeft("judge_02", new[] { "first", "second" }), () => shown.Add("left")));
			yield return manager.StartCoroutine(manager.ShowDialog(TallenorStoryDialogDB.GeneralRight("player", new[] { "third" }), () => shown.Add("right")));
			shown.Add("end");
		}

		[Fact]
		public void DialoguesShowInOrderEachWaitingForItsButton()
		{
			Boot.Start();
			TallenorStoryDialogManager manager = TallenorStoryDialogManager.Instance;
			var shown = new System.Collections.Generic.List<string>();
			manager.StartCoroutine(Talk(manager, shown));
			EngineHost.RunSeconds(2f);
			Assert.Empty(shown);
			// After two seconds the first dialog is open, but no callback has run.
			Assert.Equal(1, OpenItems());

			// The left dialog has two texts: the first tap moves on to the second text, and the
			// second tap ends it and runs its callback.
			ClickStoryDialog();
			Assert.Empty(shown);
			ClickStoryDialog();
			Assert.Equal(new[] { "left" }, shown);
			EngineHost.RunSeconds(1f);
			Assert.Equal(1, OpenItems());

			// One tap ends the one-text right dialog. Its callback and then the end entry run
			// within the same 15 frames.
			ClickStoryDialog();
			Assert.Equal(new[] { "left", "right", "end" }, shown);
			Assert.Equal(0, OpenItems());
			EngineHost.Stop();
		}

		[Fact]
		public void MapEnterPlaysItsStoryDialogueTextByTextAndRecordsItAfterTheLastButton()
		{
			GameRecordStateModel record = Boot.Start();
			// Turning off isSkipStory makes the Map play its story on entry.
			TallenorRoot.GetInstance<GameGlobalData>().isSkipStory = false;
			string log = Boot.Log(() =>
			{
				MapTests.EnterMap();
				Assert.Equal(1, OpenItems());
				ClickStoryDialog();
				EngineHost.RunSeconds(1f);
				// After the first text the dialogue is not yet recorded. It is recorded only after
				// the last button.
				Assert.Equal(DialogueID.None, record.CurDialogueID);
				Assert.Equal(1, OpenItems());
				ClickStoryDialog();
				EngineHost.RunSeconds(1f);
			});

			Assert.Equal(DialogueID.DialogueID_7, record.CurDialogueID);
			Assert.Equal(0, OpenItems());
			// Trimming drops any carriage return left by splitting on '\n' alone.
			string[] lines = log.Split('\n').Where(l => l.StartsWith("Story dialog ")).Select(l => l.Trim()).ToArray();
			Assert.Equal(new[] { "Story dialog txt_DialogueName_MS_Wilcot: txt_Dialogue_7_1", "Story dialog " + TallenorRoot.GetInstance<GameGlobalData>().GetPlayerName(CharacterID.Player) + ": txt_Dialogue_7_2" }, lines);
			EngineHost.Stop();
		}

		[Fact]
		public void CloseAllStoryDialogRemovesOpenDialogsAndTheMask()
		{
			Boot.Start();
			TallenorStoryDialogManager manager = TallenorStoryDialogManager.Instance;
			TallenorStoryDialogDataModel data = TallenorStoryDialogDB.GeneralLeft("judge_02", new[] { "first" });
			// With the mask on, the close signal must also turn isUseMask off.
			data.hasMask = true;
			manager.StartCoroutine(manager.ShowDialog(data));
			EngineHost.RunFrames(5);
			Assert.True(manager.isUseMask);

			TallenorSignals.TallenorCloseAllStoryDialog.Dispatch();
			EngineHost.RunFrames(2);
			Assert.Equal(0, OpenItems());
			Assert.False(manager.isUseMask);
			EngineHost.Stop();
		}

		[Fact]
		public void PhoneConversationAlternatesSpeakersUntilTheLongerPartEnds()
		{
			Boot.Start();
			TallenorStoryDialogManager manager = TallenorStoryDialogManager.Instance;
			TallenorStoryDialogDataModel caller = TallenorStoryDialogDB.GeneralLeft("mentor", new[] { "hello", "see you" });
			caller.name = "caller";
			TallenorStoryDialogDataModel player = TallenorStoryDialogDB.GeneralRight("player", new[] { "hi" });
			player.name = "player";
			bool ended = false;
			manager.StartCoroutine(Chat(manager, caller, player, () => ended = true));

			string log = Boot.Log(() =>
			{
				EngineHost.RunSeconds(1f);
				ClickStoryDialog();
				// The caller has two texts and the player one. The taps show "hello", "hi" and
				// "see you" in turn, and the conversation is still open after two taps and ends on
				// the third.
				ClickStoryDialog();
				Assert.False(ended);
				ClickStoryDialog();
			});

			Assert.True(ended);
			Assert.Equal(0, OpenItems());
			string[] lines = log.Split('\n').Where(l => l.StartsWith("Story dialog ")).Select(l => l.Trim()).ToArray();
			Assert.Equal(new[] { "Story dialog caller: hello", "Story dialog player: hi", "Story dialog caller: see you" }, lines);
			EngineHost.Stop();
		}

		private static IEnumerator Chat(TallenorStoryDialogManager manager, TallenorStoryDialogDataModel first, TallenorStoryDialogDataModel second, System.Action ended)
		{
			yield return manager.StartCoroutine(manager.ShowChatDialog(first, second));
			ended();
		}

		[Fact]
		public void TalkBubbleClosesOnItsButtonOrByItselfAfterItsTime()
		{
			Boot.Start();
			GameObject panel = new GameObject("talkUiPanel");
			TalkDialogManager judge = TalkDialogManager.CreateDialogManager(panel, true);
			var closedByButton = new System.Collections.Generic.List<bool>();
			judge.buttonClickedSignal.AddListener(closedByButton.Add);
			judge.closeTime = 3f;
			judge.StartCoroutine(judge.ShowAutioCloseDialog());
			EngineHost.RunSeconds(1f);
			// Clicking the button after one second closes the first bubble, which is reported as
			// true.
			judge.btnUi.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			EngineHost.RunSeconds(0.5f);

			// The second bubble is left alone. Nothing more is reported at two seconds, and by
			// four seconds, past its 3 s close time, it reports false.
			judge.StartCoroutine(judge.ShowAutioCloseDialog());
			EngineHost.RunSeconds(2f);
			Assert.Equal(new[] { true }, closedByButton);
			EngineHost.RunSeconds(2f);
			Assert.Equal(new[] { true, false }, closedByButton);
			EngineHost.Stop();
		}
	}
}
