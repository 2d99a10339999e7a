/*
 * Plays a blow-dry hair animation as a start, loop and end sequence on the object's Animation
 * component. Each phase entry point does nothing while the object is inactive or that phase is
 * already current; otherwise it stops the running sequence coroutine and starts a new one. The
 * coroutine cross-fades to the clip and waits one clip length. It then chains start into loop, or
 * clears the current phase after end so a later start can replay.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class HairMoveAnimationControl : GameView
{

	[HideInInspector]
	public Animation m_animation;
	
	private CCAnimationData m_CurrAnimData;

	CCAnimationData startA;
	CCAnimationData loopA;
	CCAnimationData endA;

	private void Awake()
	{
		m_animation = gameObject.GetComponent<Animation>();
		startA = new CCAnimationData("blow_start", string.Empty, WrapMode.Once);
		loopA = new CCAnimationData("blow_loop", string.Empty, WrapMode.Loop);
		endA = new CCAnimationData("blow_end", string.Empty, WrapMode.Once);
	}

	private Coroutine m_Coroutine;
	public void beginStart()
	{
		if(!gameObject.activeSelf)
		{
			return;
		}

		// m_CurrAnimData is set only once the clip is found, so a second beginStart during the
		// start phase is ignored.
		if(m_CurrAnimData == startA)
		{
			return;
		}
		if(m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine(CoroutinePlay(startA));
	}

	private void beginLoop()
	{
		if(!gameObject.activeSelf)
		{
			return;
		}

		if(m_CurrAnimData == loopA)
		{
			return;
		}
		
		if(m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine(CoroutinePlay(loopA));
	}

	public void beginEnd()
	{
		if(gameObject == null)
		{
			return;
		}
		if(!gameObject.activeSelf)
		{
			return;
		}
		
		if(m_CurrAnimData == endA)
		{
			return;
		}
		
		if(m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine(CoroutinePlay(endA));
	}

	public IEnumerator CoroutinePlay(CCAnimationData pAnimData)
	{
		AnimationClip animClip = m_animation.GetClip(pAnimData.AnimName);
		if (animClip == null)
		{
			Debug.LogError("Animation lost : " + pAnimData.AnimName);
			yield break;
		}

		m_CurrAnimData = pAnimData;
		m_animation.Stop();
		m_animation.wrapMode = pAnimData.mWrapMode;
		m_animation.CrossFade(pAnimData.AnimName, 0.1f);
		float AniLength = animClip.length;

		if (pAnimData.mWrapMode == WrapMode.Loop)
		{
			// A looping clip keeps this coroutine alive until a later phase call stops it, so the
			// chaining below never runs for loopA.
			while (true)
			{
				yield return new WaitForSeconds(AniLength);
			}
		}
		else
		{
			yield return new WaitForSeconds(AniLength);
		}

		if(pAnimData == startA)
		{
			beginLoop();
		}
		else if(pAnimData == endA)
		{
			m_CurrAnimData = null;
		}
	}
}
