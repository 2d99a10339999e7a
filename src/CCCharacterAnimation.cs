using System;
using System.Collections;
using System.Collections.Generic;
using Game;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Plays a character's animations on its Animator. A clip that does not loop ends after its
/// length; then the next clip of a play list plays, or, with auto switch on, the next clip the
/// scene's ISceneAnimationData gives.
/// </summary>
public class CCCharacterAnimation : MonoBehaviour
{
	/// <summary>
	/// The engine stand-in has no clips, so every clip is taken to last this long.
	/// </summary>
	private const float k_ClipLength = 1f;

	public Action<CCAnimationData> m_OnFinishAnimation;

	private Animator m_Animator;
	private bool m_AutoSwitch = true;
	private bool m_SoundEnable = true;
	private Queue<CCAnimationData> m_PlayList = new Queue<CCAnimationData>();
	private float m_TimeLeft;

	public Animator animator
	{
		get
		{
			if (m_Animator == null)
			{
				m_Animator = GetComponent<Animator>();
				if (m_Animator == null)
				{
					m_Animator = gameObject.AddComponent<Animator>();
				}
			}
			return m_Animator;
		}
	}

	public CCAnimationData CurrAnimData { get; private set; }

	public ISceneAnimationData SceneAnimData { get; private set; }

	public void SetAnimatorController(string controllerName)
	{
		animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(controllerName);
	}

	public void SetAnimationData(ISceneAnimationData animData)
	{
		SceneAnimData = animData;
	}

	public void SetAutoSwithEnable(bool isEnable)
	{
		m_AutoSwitch = isEnable;
	}

	/// <summary>The animator stand-in starts each clip at once, so there is no cross-fade to turn on or off.</summary>
	public void SetCrossEnable(bool isEnable)
	{
	}

	public void SetSoundEnable(bool isEnable)
	{
		m_SoundEnable = isEnable;
	}

	public void Play(string animName)
	{
		Play(new CCAnimationData(animName));
	}

	public void Play(CCAnimationData animData)
	{
		m_PlayList.Clear();
		PlayData(animData);
	}

	/// <summary>
	/// Plays animData; the coroutine ends when the clip has played once (or another clip took
	/// over).
	/// </summary>
	public IEnumerator StartPlay(CCAnimationData animData)
	{
		Play(animData);
		float timeLeft = GetAnimatinClipLength(animData);
		while (timeLeft > 0f && CurrAnimData == animData)
		{
			timeLeft -= Time.deltaTime;
			yield return null;
		}
	}

	public IEnumerator StartPlay(string animName)
	{
		return StartPlay(new CCAnimationData(animName));
	}

	public void PlayList(List<CCAnimationData> animList)
	{
		m_PlayList = new Queue<CCAnimationData>(animList);
		if (m_PlayList.Count > 0)
		{
			PlayData(m_PlayList.Dequeue());
		}
	}

	public void SwitchAnimation()
	{
		if (SceneAnimData != null)
		{
			Play(SceneAnimData.GetNextAnimData());
		}
	}

	public void Stop()
	{
		m_PlayList.Clear();
		CurrAnimData = null;
	}

	public float GetAnimatinClipLength(CCAnimationData animData)
	{
		return k_ClipLength;
	}

	private void PlayData(CCAnimationData animData)
	{
		CurrAnimData = animData;
		if (animData == null)
		{
			return;
		}
		m_TimeLeft = GetAnimatinClipLength(animData);
		animator.Play(animData.AnimName, 0, 0f);
		if (m_SoundEnable)
		{
			if (!string.IsNullOrEmpty(animData.AudioPath))
			{
				TallenorAudio.PlaySound(animData.AudioPath, false);
			}
			else if (animData.AudioID != TallenorAudioID.None)
			{
				TallenorAudio.PlaySound(animData.AudioID, false);
			}
		}
	}

	private void Update()
	{
		if (CurrAnimData == null || CurrAnimData.mWrapMode == WrapMode.Loop)
		{
			return;
		}
		m_TimeLeft -= Time.deltaTime;
		if (m_TimeLeft > 0f)
		{
			return;
		}
		CCAnimationData finished = CurrAnimData;
		CurrAnimData = null;
		if (m_OnFinishAnimation != null)
		{
			m_OnFinishAnimation(finished);
		}
		if (CurrAnimData != null)
		{
			return;
		}
		if (m_PlayList.Count > 0)
		{
			PlayData(m_PlayList.Dequeue());
		}
		else if (m_AutoSwitch && SceneAnimData != null)
		{
			PlayData(SceneAnimData.GetNextAnimData());
		}
	}
}
