/*
 * Runs the jump round on the character animator and this view's camera animator. LaunchGame plays
 * the camera start clip during the countdown, then takes the character animator from gymData and
 * starts the PlayJump loop. The loop picks one of three jumps at random each pass. Three misses
 * while playing set willShowFail, and Update stops the loop, sets JumpFailed and runs EndGame.
 * EndGame waits for the failed state, plays the fall sound, clears the failure and restarts the
 * loop and play. TerminateGame runs OverGame, which stops both coroutines, sets JumpEnd on the
 * character and releases its animator.
 */
using System.Collections;
using TabTale;
using UnityEngine;

public class GymJumpGame : GameView
{
	protected bool willShowFail;
	protected int missCount;

	[Inject]
	public SoundManager soundManager { get; set; }

	[Inject]
	public GymData gymData { set; get; }

	[HideInInspector]
	public Animator charaterAnimator;

	[SerializeField]
	private Animator CameraRootAnimtor;

	/// <summary>
	/// Gates miss counting and failure handling; false from a failure until EndGame restarts play.
	/// </summary>
	private bool isGaming;

	private Coroutine jumpCoroutine;
	private Coroutine endGameCoroutine;
	public GameObject countDown;
	/// <summary>
	/// Set true when PlayJump starts and cleared by Update or OverGame; Update uses it so one
	/// failure starts EndGame once.
	/// </summary>
	private bool isJumping;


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
		// The camera start clip plays at the same time as the countdown.
		CameraRootAnimtor.Play("gym_start",0,0);
		//倒计时
		countDown.SetActive(true);
		GymCountDownView tempTime = countDown.GetComponent<GymCountDownView>();


		yield return new WaitForSeconds(tempTime.totalTime);

		//停在第一张图片的姿势
		charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
		jumpCoroutine = StartCoroutine(PlayJump());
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

		var asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		// The state is checked every frame until the character reaches gym_jump_failed.
		while (!asi.IsName("gym_jump_failed"))
		{
			yield return new WaitForEndOfFrame();
			// If OverGame has released the animator while waiting, the routine ends here.
			if (charaterAnimator == null)
				yield break;
			asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		}
		// The fall sound plays 0.933 s into the failed state, and the jumps resume 1.834 s later.
		yield return new WaitForSeconds(0.933f);
		ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_jump_fall",false);
		yield return new WaitForSeconds(1.834f);
		charaterAnimator.SetBool("JumpFailed", false);
		CameraRootAnimtor.SetBool("JumpFailed",false);
		jumpCoroutine = StartCoroutine(PlayJump());
		// The counters are reset after the loop restarts, so a miss raised during the wait is
		// discarded.
		missCount = 0;
		willShowFail = false;
		StartCoroutine(StartGame());
	}

	private IEnumerator OverGame()
	{
		StopCoroutine(StartGame());
		if (endGameCoroutine != null)
		{
			StopCoroutine(endGameCoroutine);
			// The handle is cleared after stopping, so a later OverGame does not stop a finished
			// routine again.
			endGameCoroutine = null;
		}

		gymData.isCanCreateGymBtn = false;

		isGaming = false;
		isJumping = false;
		StopCoroutine(jumpCoroutine);
		// Only the character animator gets JumpEnd; the camera animator keeps its current clip.
		charaterAnimator.SetBool("JumpEnd", true);

		yield return new WaitForEndOfFrame();
		charaterAnimator = null;
	}

	void OnMissHandler()
	{
		if (!isGaming) return;
		missCount++;
		if (missCount >= 3)
		{
			willShowFail = true;
		}
	}


	void Update()
	{
		if (isGaming && willShowFail)
		{
			if (isJumping)
			{
				isJumping = false;
				// Stopping the coroutine cuts the current jump short instead of waiting for its
				// clip to end.
				StopCoroutine(jumpCoroutine);
				charaterAnimator.SetBool("JumpFailed", true);
				CameraRootAnimtor.SetBool("JumpFailed",true);
				endGameCoroutine = StartCoroutine(EndGame());
            }
        }
    }

	private IEnumerator PlayJump()
	{
		isJumping = true;
		while (isJumping)
		{
			// The integer form of Random.Range excludes the upper bound, so each pick is 1, 2 or
			// 3, and the same jump can repeat.
			int randomIndex = UnityEngine.Random.Range(1, 4);


            switch (randomIndex)
			{
				case 1:
                        ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_jump_loop01", false);

                        CameraRootAnimtor.Play("gym_jump_01",0,0);
					charaterAnimator.Play("gym_jump_01", 0, 0);
					// Each jump waits its own duration, 1.233, 1.333 or 1.433 s, before the next
					// pick.
					yield return new WaitForSeconds(1.233f);
					break;

				case 2:
                        ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_jump_loop02", false);
                        CameraRootAnimtor.Play("gym_jump_02",0,0);
					charaterAnimator.Play("gym_jump_02", 0, 0);
					yield return new WaitForSeconds(1.333f);
					break;

				case 3:
                        ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_jump_loop03", false);
                        CameraRootAnimtor.Play("gym_jump_03",0,0);
					charaterAnimator.Play("gym_jump_03", 0, 0);
					yield return new WaitForSeconds(1.433f);
					break;

			}



		}

	}
}
