/*
 * Plays the intro cutscene as coroutines the caller drives: StartIntro runs two videos back to
 * back with timed dialog bubbles, and StartIntro2 runs only the second one followed by an end
 * image. Each waits for its players to report ready, then holds every video until its clip ends
 * and a minimum time has passed. The skip button sets a flag that every wait loop polls. While a
 * publishing location is shown, the current player, music and time scale are paused.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using RSG;
using TabTale;
using UnityEngine.UI;
using Game;

public class IntroVideoControl : GameView
{
	public RawImage videoImage1;
	public RawImage videoImage2;
    public CanvasGroup endUi;
	public CanvasGroup endImage;
	public CanvasGroup dialogCanvesGroup1;
	public CanvasGroup dialogCanvesGroup2;
	public CanvasGroup dialogCanvesGroup3;
	
	/// <summary>
	/// Player on screen right now, paused and resumed by the location events; set to null once the
	/// last video ends so those events touch no player.
	/// </summary>
	private MediaPlayerCtrl curPlayerCtrl;
	public	MediaPlayerCtrl	mediaPlayerCtrl1;
	public	MediaPlayerCtrl	mediaPlayerCtrl2;
	/// <summary>
	/// Absolute Time.time deadline for the current video; started at t=5 the first segment's
	/// deadline is 24, so it lasts at least 19 seconds even if its clip ends earlier.
	/// </summary>
	float	videoTimeCount = 30.0f;
	/// <summary>
	/// Set by the IntroSkip button; each wait in both intro coroutines checks it and ends the
	/// sequence with yield break.
	/// </summary>
	bool	m_IntroSkip = false;

	[Inject]	
	public LocationShownSignal 	locationShowSignal {get;set;}
	[Inject]	
	public LocationClosedSignal 	locationClosedSignal {get;set;}
	[Inject]
	public SoundManager	soundManager{ get; set;}
	
	[Inject]
	public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }
	
	protected override void OnRegister ()
	{
		base.OnRegister ();
		locationShowSignal.AddListener (OnLocationShowEvent);
		locationClosedSignal.AddListener (OnLocationCloseEvent);
		uiButtonClickSignal.AddListener(OnUIButtonClick);
	}

	protected override void OnUnRegister ()
	{
		locationShowSignal.RemoveListener (OnLocationShowEvent);
		locationClosedSignal.RemoveListener (OnLocationCloseEvent);
		uiButtonClickSignal.RemoveListener(OnUIButtonClick);
		base.OnUnRegister ();
	}
	
	private void OnUIButtonClick(TallenorUINormalButton button)
	{
		if (!button.UseButtonID)
		{
			switch (button.ButtonKey)
			{
				case "IntroSkip":
					m_IntroSkip = true;
				break;
			}
		}
	}
		
	public IEnumerator StartIntro()
	{
		dialogCanvesGroup1.alpha	= 0.0f;
		dialogCanvesGroup2.alpha	= 0.0f;
		dialogCanvesGroup3.alpha	= 0.0f;

		// Both video images supply the CanvasGroups below, so without either the coroutine ends
		// after hiding the dialogs.
		if (videoImage1 == null || videoImage2 == null)
		{
			yield break;
		}
		UnityEngine.CanvasGroup	pVideoCanvas1 = videoImage1.GetComponent<UnityEngine.CanvasGroup>();
		UnityEngine.CanvasGroup	pVideoCanvas2 = videoImage2.GetComponent<UnityEngine.CanvasGroup>();
		pVideoCanvas1.alpha	= 0.0f;
		pVideoCanvas2.alpha	= 0.0f;

		endUi.transform.parent.gameObject.SetActive(false);
		endUi.alpha = 0.0f;

		TallenorAudio.StopBgMusic();
		// In the macOS editor no video plays and the coroutine ends at once, leaving the video
		// canvases hidden and the end UI inactive.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
		}
		else
		{
			bool	pIsPlaying1 = true;
			bool	pIsPlaying2 = true;

			bool	pVideoReady1 = false;
			bool	pVideoReady2 = false;

			// The handlers only flip these captured locals, which the wait loops poll each frame.
			mediaPlayerCtrl1.OnReady	= () => 
			{
				pVideoReady1	= true;
			};

			mediaPlayerCtrl2.OnReady	= () => 
			{
				pVideoReady2	= true;
			};

			while (pVideoReady1 == false || pVideoReady2 == false)
			{
				if ( m_IntroSkip )
				{
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}
			// The bubbles run on their own 20-second timeline from this point and never check the
			// skip flag.
			StartCoroutine(StartDialogUiEffect());

			curPlayerCtrl = mediaPlayerCtrl1;
			videoTimeCount = Time.time + 19.0f;
			TallenorAudio.PlayBgMusic("intro_demo_001");
			mediaPlayerCtrl1.Play();
			mediaPlayerCtrl1.OnEnd	= () => 
			{
				pIsPlaying1	= false;
			};

			yield return new WaitForEndOfFrame();
			pVideoCanvas1.alpha	= 1.0f;
			// Runs until the clip has ended and the deadline has passed, so the segment lasts
			// whichever is longer.
			while (pIsPlaying1 == true || videoTimeCount > Time.time)
			{
				if ( m_IntroSkip )
				{
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}

			curPlayerCtrl = mediaPlayerCtrl2;
			videoTimeCount = Time.time + 11.0f;
			TallenorAudio.PlayBgMusic("intro_demo_002");
			mediaPlayerCtrl2.Play();
			mediaPlayerCtrl2.OnEnd	= () => 
			{
				pIsPlaying2	= false;
			};

			yield return new WaitForEndOfFrame();
			pVideoCanvas2.alpha	= 1.0f;
			while (pIsPlaying2 == true || videoTimeCount > Time.time)
			{
				if ( m_IntroSkip )
				{
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}

			curPlayerCtrl = null;

			TallenorAudio.StopBgMusic();

			endUi.transform.parent.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);

			if ( m_IntroSkip )
			{
				yield break;
			}
			// The 2.3 second wait after starting this 0.8 second fade lets it finish before the
			// coroutine returns.
			LeanTween.value(gameObject, 0,1.0f, 0.8f).setOnUpdate((float f) => 
			{
				endUi.alpha = f;
			});
			yield return new WaitForSeconds(2.3f);
		}
	}

	/// <summary>
	/// Plays only the second video, adds a collapse sound 8.5 seconds in, then shows the Intro_14
	/// sprite shrinking from 1.15 scale over 4.5 seconds while fading in over 1 second.
	/// </summary>
	public IEnumerator StartIntro2()
	{
		dialogCanvesGroup1.alpha	= 0.0f;
		dialogCanvesGroup2.alpha	= 0.0f;
		dialogCanvesGroup3.alpha	= 0.0f;

		if (videoImage2 == null)
		{
			yield break;
		}
		videoImage1.gameObject.SetActive(false);
		UnityEngine.CanvasGroup	pVideoCanvas2 = videoImage2.GetComponent<UnityEngine.CanvasGroup>();
		pVideoCanvas2.alpha	= 0.0f;

		endUi.transform.parent.gameObject.SetActive(false);
		endUi.alpha = 0.0f;

		TallenorAudio.StopBgMusic();
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
		}
		else
		{
			bool	pIsPlaying2 = true;

			bool	pVideoReady2 = false;

			mediaPlayerCtrl2.OnReady	= () => 
			{
				pVideoReady2	= true;
			};

			while (pVideoReady2 == false)
			{
				if ( m_IntroSkip )
				{
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}

			curPlayerCtrl = mediaPlayerCtrl2;
			videoTimeCount = Time.time + 11.0f;
			TallenorAudio.PlayBgMusic("intro_demo_002");
			mediaPlayerCtrl2.Play();
			mediaPlayerCtrl2.OnEnd	= () => 
			{
				pIsPlaying2	= false;
			};

			// Scheduled through LeanTween rather than waited on, so the loop below keeps polling
			// the skip flag meanwhile.
			LeanTween.delayedCall(8.5f, () => 
			{
				TallenorAudio.PlaySound("stage_collapse_001", false);
			});

			yield return new WaitForEndOfFrame();
			pVideoCanvas2.alpha	= 1.0f;
			while (pIsPlaying2 == true || videoTimeCount > Time.time)
			{
				if ( m_IntroSkip )
				{
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}

			curPlayerCtrl = null;

			TallenorAudio.StopBgMusic();

			endUi.transform.parent.gameObject.SetActive(true);
			yield return new WaitForSeconds(1.5f);

			if ( m_IntroSkip )
			{
				yield break;
			}
			endImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Intro_14");
			endImage.transform.localScale = Vector3.one * 1.15f;
			LeanTween.scale(endImage.gameObject, Vector3.one, 4.5f);
			LeanTween.value(gameObject, 0,1.0f, 1.0f).setOnUpdate((float f) => 
			{
				endImage.alpha = f;
			});
			yield return new WaitForSeconds(4.5f);
		}
	}

	/// <summary>
	/// Each frame advances a state machine along a timeline measured from its own start: bubble 1
	/// pops in at 0 s and fades at 3.07, bubble 2 pops in at 7.83 and fades at 10.53, bubble 3 pops
	/// in at 16.57 and fades at 18.2. Index 7 matches no case, so the loop idles until 20 s.
	/// </summary>
	IEnumerator StartDialogUiEffect()
	{
		dialogCanvesGroup1.alpha	= 1.0f;
		float	pTime = Time.time;
		int		pDialogIndex = 0;
		while(pTime + 20.0f > Time.time)
		{
			switch (pDialogIndex)
			{
				// Start.
				case 0:
				{
					// The child pops from zero to full scale with an overshooting ease over 0.5 s,
					// while the group's alpha controls visibility.
					Transform	pScaleParent = dialogCanvesGroup1.transform.GetChild(0);
					pScaleParent.localScale	= Vector3.zero;
					LeanTween.scale(pScaleParent.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
					pDialogIndex	= 1;
					break;
				}

				case 1:
				{
					if (Time.time > pTime + 3.07f)
					{
						LeanTween.value(1.0f, 0.0f, 0.4f).setOnUpdate((float f) => 
						{
							// The fade may still run after this group is destroyed, hence the
							// check.
							if (dialogCanvesGroup1 != null)
							{
								dialogCanvesGroup1.alpha = f;
							}
						});
						pDialogIndex = 2;
					}
				}
				break;

				// Show 2
				case 2:
				{
					if (Time.time > pTime + 7.83f)
					{
						dialogCanvesGroup2.alpha	= 1.0f;
						Transform	pScaleParent = dialogCanvesGroup2.transform.GetChild(0);
						pScaleParent.localScale	= Vector3.zero;
						LeanTween.scale(pScaleParent.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
						pDialogIndex	= 3;
					}
				}
				break;

				case 3:
				{
					if (Time.time > pTime + 10.53f)
					{
						LeanTween.value(1.0f, 0.0f, 0.5f).setOnUpdate((float f) => 
						{
							dialogCanvesGroup2.alpha = f;
						});
						pDialogIndex = 4;
					}
				}
				break;

				// Show 3
				case 4:
				{
					if (Time.time > pTime + 16.57f)
					{
						dialogCanvesGroup3.alpha	= 1.0f;
						Transform	pScaleParent = dialogCanvesGroup3.transform.GetChild(0);
						pScaleParent.localScale	= Vector3.zero;
						LeanTween.scale(pScaleParent.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
						dialogCanvesGroup3.transform.SetLocal_X(-129.0f);
						pDialogIndex = 6;
					}
				}
				break;

				case 5:
				{
					if (Time.time > pTime + 13.63f)
					{
						LeanTween.moveLocalX(dialogCanvesGroup3.gameObject, -129.0f, 2.94f);
						pDialogIndex = 6;
					}
				}
				break;

				case 6:
				{
					if (Time.time > pTime + 18.2f)
					{
						LeanTween.value(1.0f, 0.0f, 0.4f).setOnUpdate((float f) => 
						{
							dialogCanvesGroup3.alpha = f;
						});
						pDialogIndex = 7;
					}
				}
				break;

			}

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// With timeScale 0, Time.time stops too, so videoTimeCount deadlines and WaitForSeconds waits
	/// do not run down while the location is shown.
	/// </summary>
	private void OnLocationShowEvent(Publishing.LocationResult result)
	{
		TallenorAudio.PauseBgMusic(true);
		if (curPlayerCtrl != null)
		{
			curPlayerCtrl.Pause();
		}
		Time.timeScale = 0.0f;
	}

	private void OnLocationCloseEvent(Publishing.LocationResult result)
	{
		// Restores timeScale to exactly 1 and calls Play on whichever player was current.
		TallenorAudio.PauseBgMusic(false);
		if (curPlayerCtrl != null)
		{
			curPlayerCtrl.Play();
		}
		Time.timeScale = 1.0f;
	}

}
