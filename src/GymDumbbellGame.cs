/*
 * Runs the dumbbell round with a character animator and this view's dumbbell animator. LaunchGame
 * shows the countdown, waits its length, plays the start pose on both animators and begins play.
 * Three misses while playing set willShowFail. Update then waits until the character is in
 * gym_dumbbell_loop before setting DumbbellFailed and starting EndGame. EndGame waits for the loop
 * state to end and a fixed delay, then clears the failure and restarts play. TerminateGame runs
 * OverGame, which sets DumbbellEnd and then releases the character animator.
 */
using System.Collections;
using TabTale;
using UnityEngine;

public class GymDumbbellGame: GameView
{
	protected bool willShowFail;
	protected int missCount;

	[Inject]
	public GymData gymData{ set; get; }

	[Inject]
	public SoundManager soundManager{ set; get; }

	[HideInInspector]
	public Animator charaterAnimator;

	[SerializeField]
	Animator dumbbellAnimator;
	

	/// <summary>
	/// Gates miss counting and the failure check in Update; EndGame clears it, so a failure
	/// triggers once.
	/// </summary>
	private bool isGaming;
	private Coroutine endGameRoutine;
	public GameObject countDown;

	protected override void AddListeners()
	{
		base.AddListeners();
		gymData.gymMissSignal.AddListener(OnMissHandler);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		gymData.gymMissSignal.RemoveListener(OnMissHandler);
	}

	public void LaunchGame()
	{
		StartCoroutine(OnBuildGame());
	}

	public void TerminateGame()
	{
		StartCoroutine(OverGame());
	}

	IEnumerator OnBuildGame()
	{
		//倒计时
		countDown.SetActive(true);
		GymCountDownView tempTime = countDown.GetComponent<GymCountDownView>();
		// The countdown runs on its own after activation; this only waits for its full length.
		yield return new WaitForSeconds(tempTime.totalTime);

		//停在第一张图片的姿势
		charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
		charaterAnimator.Play("gym_dumbbell_start");
		dumbbellAnimator.Play("dumbbell_start");


		StartCoroutine(StartGame());
	}

	IEnumerator StartGame()
	{
		missCount = 0;
		isGaming = true;
		gymData.isCanCreateGymBtn = true;

		yield return new WaitForEndOfFrame();
	}


	IEnumerator EndGame()
	{
		isGaming = false;
		gymData.isCanCreateGymBtn = false;

		// Waits while the character stays in gym_dumbbell_loop, then continues once the fail
		// parameter has moved it out.
		AnimatorStateInfo asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		while (asi.IsName("gym_dumbbell_loop"))
		{
			yield return new WaitForEndOfFrame();
			// OverGame releases the animator, and this check ends the routine instead of reading a
			// released animator.
			if (charaterAnimator == null)
				yield break;
			asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		}
		// The two waits total 1.767 s after leaving the loop state before the fail parameters are
		// cleared.
		yield return new WaitForSeconds(1.43f);
		yield return new WaitForSeconds(0.337f);
		charaterAnimator.SetBool("DumbbellFailed", false);
		dumbbellAnimator.SetBool("DumbbellFailed", false);
		missCount = 0;
		willShowFail = false;
		StartCoroutine(StartGame());
	}

	private IEnumerator OverGame()
	{
		StopCoroutine(StartGame());
		if (endGameRoutine != null)
			StopCoroutine(endGameRoutine);

		gymData.isCanCreateGymBtn = false;
		
		isGaming = false;
		charaterAnimator.SetBool("DumbbellEnd", true);
		dumbbellAnimator.SetBool("DumbbellEnd", true);

		yield return new WaitForEndOfFrame();
		charaterAnimator = null;
	}


	void OnMissHandler()
	{
		if (!isGaming) return;
		missCount++;
		// Example: the third signal during play makes missCount 3 and sets willShowFail.
		if (missCount >= 3)
		{
			willShowFail = true;
		}
	}
	void Update()
	{
		if (isGaming && willShowFail)
		{
			AnimatorStateInfo asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);

			// Outside the loop state nothing happens, and the check repeats on the next frame
			// until the character is in the loop.
			if (asi.IsName("gym_dumbbell_loop"))
			{
				charaterAnimator.SetBool("DumbbellFailed", true);
			dumbbellAnimator.SetBool("DumbbellFailed", true);
				endGameRoutine = StartCoroutine(EndGame());
			}
		}
	}
}
