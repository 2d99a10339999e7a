/*
 * Runs the bike round of the gym minigame on the character's animator and the bike item's
 * animator. LaunchGame starts OnBuildGame, which plays the mount-up and countdown and waits for
 * the tip. It then runs StartGame, which opens button spawning through gymData.isCanCreateGymBtn.
 * When willShowFail turns on, Update runs EndGame once; it closes spawning, plays a recovery clip
 * and restarts StartGame. TerminateGame runs OverGame, which sets isOver so spawning stays closed,
 * then waits for the riding state before dismounting.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;

public class GYMBikeGame : GYMBaseGame
{
	public GameObject countDown;
	private Coroutine startgame;

	private Coroutine endgame;

	/// <summary>
	/// Set only by OverGame; while it is true, StartGame and EndGame exit at their first check.
	/// </summary>
	private bool isOver = false;

	/// <summary>
	/// Lets only one EndGame run per fail: Update clears it before starting EndGame, and EndGame
	/// sets it again only after its recovery clip.
	/// </summary>
	private bool isEnd = true;

	protected override void Awake()
	{
		base.Awake();
		type = GYMType.Bike;
	}

	protected override void OnRegister()
	{
		base.OnRegister();
	}

	protected override void OnUnRegister()
	{
		base.OnUnRegister();
	}

	public override void LaunchGame()
	{
		base.LaunchGame();
		StartCoroutine(OnBuildGame());
	}

	public override void TerminateGame()
	{
		base.TerminateGame();
		StartCoroutine(OverGame());
	}

	private IEnumerator OnBuildGame()
	{
		isOver = false;
		isEnd = true;
		charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
		itemAnimator.gameObject.SetActive(true);
		// Both animators stay at speed 0 until the frame ends, then resume together and restart
		// the mount-up clip at time 0, so character and bike start in step.
		charaterAnimator.speed = 0f;
		itemAnimator.speed = 0f;
		missCount = 0;
		willShowFail = false;
		yield return new WaitForEndOfFrame();
		countDown.SetActive(true);
		GymCountDownView tTime = countDown.GetComponent<GymCountDownView>();
		charaterAnimator.speed = 1f;
		itemAnimator.speed = 1f;
		itemAnimator.Play("bike_up", 0, 0f);
		charaterAnimator.Play("bike_up", 0, 0f);
		TallenorAudio.PlaySound("narrations/player@gym_bicycle_up");
		moveCamera(true);
		// The tip popup and play start only after the countdown view's full totalTime.
		yield return new WaitForSeconds(tTime.totalTime);
		if (!gymData.skipTip)
		{
			TallenorMainController.ShowPopup("GymHowToPlayPopup");
		}
		yield return StartCoroutine(WaitForTip());
		if (startgame != null)
		{
			StopCoroutine(startgame);
		}
		startgame = StartCoroutine(StartGame());
	}

	private void moveCamera(bool isUp)
	{
		if (isUp)
		{
			// Going up shifts the camera 0.19 right over 0.8 s after a 0.8 s delay; going down
			// shifts it back with no delay, e.g. x 0 → 0.19 → 0.
			LeanTween.moveLocalX(Camera.main.gameObject, Camera.main.transform.localPosition.x + 0.19f, 0.8f).setDelay(0.8f);
		}
		else
		{
			LeanTween.moveLocalX(Camera.main.gameObject, Camera.main.transform.localPosition.x - 0.19f, 0.8f);
		}
	}

	private IEnumerator StartGame()
	{
		// Once the game is over, buttons stay off.
		if (isOver)
		{
			yield break;
		}
		isGaming = true;
		gymData.isCanCreateGymBtn = true;
		if (itemAnimator != null)
		{
			charaterAnimator.Play("tire_up", 0, 0f);
			itemAnimator.Play("tire_up", 0, 0f);
		}
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator EndGame()
	{
		isGaming = false;
		gymData.isCanCreateGymBtn = false;
		if (isOver)
		{
			yield break;
		}
		// Riding gets the 2.334 s riding clips, any other state the tire_ing clips for 1.934 s;
		// the fail flags reset only after this wait.
		if (charaterAnimator.GetCurrentAnimatorStateInfo(0).IsName("riding"))
		{
			charaterAnimator.Play("riding", 0, 0f);
			itemAnimator.Play("gym_riding", 0, 0f);
			Debug.LogError("endbike and is riding");
			yield return new WaitForSeconds(2.334f);
		}
		else
		{
			charaterAnimator.Play("tire_ing", 0, 0f);
			itemAnimator.Play("tire_ing", 0, 0f);
			Debug.LogError("endbike and is other");
			yield return new WaitForSeconds(1.934f);
		}
		willShowFail = false;
		missCount = 0;
		isEnd = true;
		if (startgame != null)
		{
			StopCoroutine(startgame);
		}
		startgame = StartCoroutine(StartGame());
	}

	public IEnumerator OverGame()
	{
		if (startgame != null)
		{
			StopCoroutine(startgame);
		}
		if (endgame != null)
		{
			StopCoroutine(endgame);
		}
		isGaming = false;
		gymData.isCanCreateGymBtn = false;
		isOver = true;
		// Cleared so Update can't start EndGame after the round is over.
		isEnd = false;
		missCount = 0;
		willShowFail = false;
		charaterAnimator.speed = 1f;
		itemAnimator.speed = 1f;
		moveCamera(false);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Debug.LogError(charaterAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
		// Polls each frame; the dismount plays only once the character reaches riding.
		while (!charaterAnimator.GetCurrentAnimatorStateInfo(0).IsName("riding"))
		{
			yield return new WaitForEndOfFrame();
		}
		charaterAnimator.Play("down");
		itemAnimator.Play("down");
		gymData.isCanCreateGymBtn = false;
		yield return new WaitForSeconds(1.5f);
		gymData.isCanCreateGymBtn = false;
		charaterAnimator.Play("Idle");
		itemAnimator.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (willShowFail)
		{
			Debug.LogError("when show fail:" + missCount + " " + isEnd + " " + isOver);
			if (isEnd && !isOver)
			{
				isEnd = false;
				if (startgame != null)
				{
					StopCoroutine(startgame);
				}
				if (endgame != null)
				{
					StopCoroutine(endgame);
				}
				endgame = StartCoroutine(EndGame());
			}
		}
	}
}
