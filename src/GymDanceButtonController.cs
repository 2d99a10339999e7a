/*
 * Drives one gym session. A start signal draws a random game type, launches the matching game
 * component and starts OnLoop, which spawns tap buttons while the state is Start and the game
 * allows spawning. The first spawn also starts TimingForGame, whose countdown ends in StopGame.
 * StopGame waits for that game's OverGame, turns goldScore into 0 to 3 stars and shows a result or
 * retry popup. Button signals update the combo, score, perfect and gold counters in gymData, and
 * the text labels are refreshed a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GymDanceButtonController : GameView
{
	[SerializeField]
	private GymSceneManager sceneManager;

	[SerializeField]
	private GameObject CombooButPanel;

	[SerializeField]
	private GameObject CombooPanel;

	[SerializeField]
	private GameObject PerfectPanel;

	[SerializeField]
	private GameObject m_PausePanle;

	[SerializeField]
	private Text m_RecordTimeText;

	[SerializeField]
	private Transform m_ResultParent;

	private Text CombooNumText;

	private Text ScoreNumText;

	private Text PerfectNumText;

	private GYMRopeGame ropeGame;

	private GYMHulaGame hulaGame;

	private GYMBikeGame bikeGame;

	private GYMWeightGame weightGame;

	private GYMType curType;

	[SerializeField]
	private GymStarProgressControl progressControl;

	/// <summary>
	/// Running count of taps spawned: a single button adds 1 and a double adds 2.
	/// </summary>
	private int maxCount = 0;

	/// <summary>
	/// Also tells OnLoop whether the countdown has begun: null means the next spawn starts it.
	/// </summary>
	private Coroutine time;

	private Coroutine loop;

	private Coroutine combooAnim;

	private Coroutine PerfectAnim;

	private Coroutine winAnimationCoroutine;

	[Inject]
	public GymData gymData { get; set; }

	[Inject]
	public GameGlobalData globalData { get; set; }

	protected override void Start()
	{
		base.Start();
		gymData.gameState = GYMGameState.None;
		gymData.CombooNum = 0;
		gymData.ScoreNum = 0;
		gymData.PerfectNum = 0;
		gymData.isCanCreateGymBtn = false;
		ropeGame = GetComponent<GYMRopeGame>();
		hulaGame = GetComponent<GYMHulaGame>();
		bikeGame = GetComponent<GYMBikeGame>();
		weightGame = GetComponent<GYMWeightGame>();
		InitCombooAndScore();
		// The length is cut to whole seconds, e.g. 30.7 shows "00:30".
		m_RecordTimeText.text = string.Format("00:{0:D2}", (int)gymData.gymFitnessSkillData.trainingLengthS);
	}

	protected override void AddListeners()
	{
		base.AddListeners();
		gymData.gymMissSignal.AddListener(OnButtonMiss);
		gymData.gymClickButtonSignal.AddListener(OnButtonClick);
		gymData.gymClickPerfectSignal.AddListener(OnClickPerfect);
		gymData.gymSkipGameSignal.AddListener(SkipGame);
		gymData.gymStartGameSignal.AddListener(StartGame);
		gymData.gymRestartGameSignal.AddListener(RestartGame);
	}

	protected override void RemoveListeners()
	{
		gymData.gymMissSignal.RemoveListener(OnButtonMiss);
		gymData.gymClickButtonSignal.RemoveListener(OnButtonClick);
		gymData.gymClickPerfectSignal.RemoveListener(OnClickPerfect);
		gymData.gymSkipGameSignal.RemoveListener(SkipGame);
		gymData.gymStartGameSignal.RemoveListener(StartGame);
		gymData.gymRestartGameSignal.RemoveListener(RestartGame);
		if (winAnimationCoroutine != null)
		{
			StopCoroutine(winAnimationCoroutine);
		}
		base.RemoveListeners();
	}

	private void StartGame()
	{
		gymData.needRestartGame = false;
		// A second start signal during a running game does nothing, so the game isn't launched
		// twice.
		if (gymData.gameState != GYMGameState.Start)
		{
			gymData.gameState = GYMGameState.Start;
			gymData.goldScore = 0f;
			// An empty or null list is refilled with 6 to 9, which are cast to GYMType below.
			if ((globalData.gymTypeList == null) || (globalData.gymTypeList.Count == 0))
			{
				globalData.gymTypeList = new List<int>();
				globalData.gymTypeList.Add(6);
				globalData.gymTypeList.Add(7);
				globalData.gymTypeList.Add(8);
				globalData.gymTypeList.Add(9);
			}
			// The drawn entry is removed, so types come without repeats until the list empties;
			// e.g. [6,7,8,9] with index 2 picks 8 and leaves [6,7,9].
			int temp = Random.Range(0, globalData.gymTypeList.Count);
			curType = (GYMType)globalData.gymTypeList[temp];
			globalData.gymTypeList.RemoveAt(temp);
			if (curType == GYMType.Rope)
			{
				ropeGame.LaunchGame();
			}
			else if (curType == GYMType.Bike)
			{
				bikeGame.LaunchGame();
			}
			else if (curType == GYMType.Hula)
			{
				hulaGame.LaunchGame();
			}
			else
			{
				weightGame.LaunchGame();
			}
			loop = StartCoroutine(OnLoop());
		}
	}

	/// <summary>
	/// Replays the same curType without a new draw, resets the clock text and star progress, and
	/// starts OnLoop again.
	/// </summary>
	private void RestartGame()
	{
		gymData.gameState = GYMGameState.Start;
		gymData.goldScore = 0f;
		gymData.needRestartGame = false;
		m_RecordTimeText.text = string.Format("00:{0:D2}", (int)gymData.gymFitnessSkillData.trainingLengthS);
		if (curType == GYMType.Rope)
		{
			ropeGame.LaunchGame();
		}
		else if (curType == GYMType.Bike)
		{
			bikeGame.LaunchGame();
		}
		else if (curType == GYMType.Hula)
		{
			hulaGame.LaunchGame();
		}
		else
		{
			weightGame.LaunchGame();
		}
		if (winAnimationCoroutine != null)
		{
			StopCoroutine(winAnimationCoroutine);
		}
		StopCoroutine(StopGame());
		// Clearing time lets OnLoop start a fresh countdown on its next spawn.
		if (time != null)
		{
			StopCoroutine(time);
			time = null;
		}
		progressControl.Init();
		loop = StartCoroutine(OnLoop());
	}

	private IEnumerator OnLoop()
	{
		while (true)
		{
			if (gymData.gameState == GYMGameState.Start && gymData.isCanCreateGymBtn)
			{
				// The first spawn of a session starts the countdown and then waits 0.75 s before
				// its button appears.
				if (time == null)
				{
					time = StartCoroutine(TimingForGame());
					yield return new WaitForSeconds(0.75f);
				}
				ButtonType temp = RandomButton();
				// After each spawn, the loop waits a random time between the min and max emitter
				// delays; while spawning isn't allowed it checks again every frame.
				float delaye = Random.Range(gymData.gymFitnessSkillData.circleMinEmitterDelayTime, gymData.gymFitnessSkillData.circleMaxEmitterDelayTime);
				yield return new WaitForSeconds(delaye);
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	private IEnumerator TimingForGame()
	{
		float totalTime = gymData.gymFitnessSkillData.trainingLengthS;
		// Tweens from totalTime down to 0 over totalTime seconds; rounding up shows, e.g., 29.2 as
		// "00:30", so the clock reads 00 only at the very end.
		LeanTween.value(m_RecordTimeText.gameObject, delegate(float percent)
			{
				int showTime = Mathf.CeilToInt(percent);
				m_RecordTimeText.text = string.Format("00:{0:D2}", showTime);
			}, totalTime, 0f, totalTime);
		// The time-over sound starts 3 s before the end and is stopped just before StopGame runs.
		yield return new WaitForSeconds(totalTime - 3f);
		TallenorAudio.PlayOnTarget(base.gameObject, "sfx/gym_01_timeover", true);
		yield return new WaitForSeconds(3f);
		TallenorAudio.StopOnTarget(base.gameObject);
		StartCoroutine(StopGame());
	}

	private ButtonType RandomButton()
	{
		float speed = 0f;
		ButtonType type = ButtonType.None;
		speed = Random.Range(gymData.gymFitnessSkillData.circleMinShowingTime, gymData.gymFitnessSkillData.circleMaxShowingTime);
		// Speed is the reciprocal of the showing time, e.g. 2 s gives 0.5, so a longer showing
		// time gives a slower animation.
		speed = 1f / speed;
		// DoubleButtonRatio works as a percentage: at 30, rolls 0–29 (30 of 100) give Double; 0
		// never does and 100 or more always does.
		type = ((Random.Range(0, 100) >= gymData.DoubleButtonRatio) ? ButtonType.One : ButtonType.Double);
		GenerButton(type, speed);
		return type;
	}

	private void GenerButton(ButtonType type, float speed)
	{
		switch (type)
		{
		case ButtonType.One:
		{
			maxCount++;
			// Prefabs are loaded from Resources and placed under CombooButPanel; their positions
			// come from gymData.
			GameObject temObj = TallenorLoad.Instantiate(Resources.Load("Catwalk_Button_One") as GameObject, CombooButPanel.transform, TallenorLoad.TransStayOption.Non);
			DanceSceneButton temScript = temObj.GetComponent<DanceSceneButton>();
			temScript.SetButtonPosition(gymData.getDanceOneButtonData(), true);
			temScript.SetAnimSpeed(speed);
			break;
		}
		case ButtonType.Double:
		{
			maxCount += 2;
			GameObject temObj2 = TallenorLoad.Instantiate(Resources.Load("Catwalk_Button_Double") as GameObject, CombooButPanel.transform, TallenorLoad.TransStayOption.Non);
			DanceSceneDoubleButton temScript2 = temObj2.GetComponent<DanceSceneDoubleButton>();
			temScript2.setButtonPosition(gymData.getDanceTwoButtonData(), true);
			temScript2.SetAnimSpeed(speed);
			break;
		}
		}
		PerfectNumText.text = gymData.PerfectNum.ToString();
	}

	private void OnButtonMiss()
	{
		TallenorAudio.PlaySound("sfx/gym_09_miss");
		gymData.CombooNum = 0;
		UpdateCombooAndScore();
	}

	private void OnButtonClick(int score, Vector3 pos)
	{
		gymData.CombooNum++;
		if (gymData.MaxCombooNum < gymData.CombooNum)
		{
			gymData.MaxCombooNum = gymData.CombooNum;
		}
		gymData.ScoreNum += score;
		// Restarting the coroutine keeps one pending label refresh, which shows the latest combo.
		if (combooAnim != null)
		{
			StopCoroutine(combooAnim);
		}
		combooAnim = StartCoroutine(OnClickAction());
		float addScore = 0f;
		// A score of 50 counts as a perfect tap and adds perfectTapProgressMultiplier to
		// goldScore; any other score adds 1. E.g. with a multiplier of 1.5, a perfect tap adds
		// 1.5.
		if (score == 50)
		{
			addScore = gymData.gymFitnessSkillGLDData.perfectTapProgressMultiplier;
		}
		else
		{
			addScore = 1f;
		}
		gymData.goldScore += addScore;
		gymData.gymGenerateStarSignal.Dispatch(addScore, pos);
	}

	private void OnClickPerfect()
	{
		gymData.PerfectNum++;
		if (PerfectAnim != null)
		{
			StopCoroutine(PerfectAnim);
		}
		PerfectAnim = StartCoroutine(playPerfectAnim());
	}

	private IEnumerator playPerfectAnim()
	{
		yield return new WaitForEndOfFrame();
		PerfectNumText.text = gymData.PerfectNum.ToString();
		PerfectAnim = null;
	}

	private IEnumerator OnClickAction()
	{
		yield return new WaitForEndOfFrame();
		CombooNumText.text = gymData.CombooNum.ToString();
		combooAnim = null;
	}

	private void OnbuttonEffectOver(int score)
	{
		if (score > 0)
		{
			StartCoroutine(ScoreAnim());
		}
	}

	private IEnumerator ScoreAnim()
	{
		yield return new WaitForEndOfFrame();
		// Tweens the label from the number it shows now up to ScoreNum over 0.3 s, so the label
		// must hold a plain integer.
		int scoreFormNum = int.Parse(ScoreNumText.text);
		LeanTween.value(ScoreNumText.gameObject, delegate(float num)
			{
				Debug.LogError(ScoreNumText.text);
				ScoreNumText.text = ((int)num).ToString();
			}, scoreFormNum, gymData.ScoreNum, 0.3f);
	}

	private void InitCombooAndScore()
	{
		if (CombooPanel != null)
		{
			CombooNumText = CombooPanel.GetComponent<Text>();
		}
		if (PerfectPanel != null)
		{
			PerfectNumText = PerfectPanel.GetComponent<Text>();
		}
		// UpdateCombooAndScore writes both labels, so CombooPanel and PerfectPanel both need a
		// Text.
		UpdateCombooAndScore();
	}

	private void UpdateCombooAndScore()
	{
		CombooNumText.text = gymData.CombooNum.ToString();
		PerfectNumText.text = gymData.PerfectNum.ToString();
	}

	private IEnumerator StopGame()
	{
		// Setting Over first and stopping the loop and countdown stops new spawns before the
		// game's own OverGame runs.
		gymData.gameState = GYMGameState.Over;
		if (loop != null)
		{
			StopCoroutine(loop);
		}
		if (time != null)
		{
			StopCoroutine(time);
			time = null;
		}
		if (curType == GYMType.Rope)
		{
			yield return StartCoroutine(ropeGame.OverGame());
			DanceSceneButton oneBtn = Object.FindObjectOfType<DanceSceneButton>();
			DanceSceneDoubleButton doubleBtn = Object.FindObjectOfType<DanceSceneDoubleButton>();
			// In the rope game, if any button is still on screen, the result waits one maximum
			// showing time more.
			if (oneBtn != null || doubleBtn != null)
			{
				yield return new WaitForSeconds(gymData.gymFitnessSkillData.circleMaxShowingTime);
			}
		}
		else if (curType == GYMType.Bike)
		{
			yield return StartCoroutine(bikeGame.OverGame());
		}
		else if (curType == GYMType.Hula)
		{
			yield return StartCoroutine(hulaGame.OverGame());
		}
		else
		{
			yield return StartCoroutine(weightGame.OverGame());
		}
		// Thresholds are checked from highest down; e.g. with 10/20/30 and goldScore 24, the
		// player gets 2 stars.
		if (gymData.goldScore >= gymData.gymFitnessSkillData.requiredScoreFor3Stars)
		{
			globalData.gymStars = 3;
			globalData.m_SceneScore = 3;
		}
		else if (gymData.goldScore >= gymData.gymFitnessSkillData.requiredScoreFor2Stars)
		{
			globalData.gymStars = 2;
			globalData.m_SceneScore = 2;
		}
		else if (gymData.goldScore >= gymData.gymFitnessSkillData.requiredScoreFor1Star)
		{
			globalData.gymStars = 1;
			globalData.m_SceneScore = 1;
		}
		else
		{
			globalData.gymStars = 0;
			globalData.m_SceneScore = 0;
		}
		globalData.curGetStarCount = globalData.gymStars;
		// Only a result of one star or more sends the stop signal; zero stars opens the retry
		// popup.
		if (globalData.curGetStarCount > 0)
		{
			TallenorLoad.Instantiate("GymResult", m_ResultParent, TallenorLoad.TransStayOption.Local);
			gymData.gymStopGameSignal.Dispatch();
		}
		else
		{
			TallenorLoad.Instantiate("GymTryPopup", m_ResultParent, TallenorLoad.TransStayOption.Local);
		}
		winAnimationCoroutine = StartCoroutine(PlayWinAnimation());
	}

	private void SkipGame()
	{
		// Shows the result with whatever gymStars already holds, e.g. a value set from the debug
		// popup.
		globalData.curGetStarCount = globalData.gymStars;
		TallenorLoad.Instantiate("GymResult", m_ResultParent, TallenorLoad.TransStayOption.Local);
	}

	private IEnumerator PlayEndAnimator(string pAniName, string pAudioName)
	{
		// Polls the character's layer-0 state each frame and plays the sound once the named state
		// is entered.
		AnimatorStateInfo asi = gymData.m_CharacterControl.gymAnimtion.animator.GetCurrentAnimatorStateInfo(0);
		while (!asi.IsName(pAniName))
		{
			yield return new WaitForEndOfFrame();
			asi = gymData.m_CharacterControl.gymAnimtion.animator.GetCurrentAnimatorStateInfo(0);
		}
		TallenorAudio.PlaySound(pAudioName);
	}

	private IEnumerator PlayWinAnimation()
	{
		gymData.m_CharacterControl.gymAnimtion.animator.Play("Idle", 0, 0f);
		yield return new WaitForEndOfFrame();
	}
}
