/*
 * Listens for the put-down-hair signal and, when its index matches this object's configured index,
 * drops child hair pieces one after another. Each piece is moved to a target local Y and rotated
 * over the configured duration, then destroyed 0.3 seconds later before the next one starts. The
 * pieces are gathered once in Start.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

//剪掉的头发落下动画
public class HairSalonCroppedHairAnim : GameView {

	#region unity

	[SerializeField]
	private bool m_CanPlay;
	[SerializeField]
	private float m_TargetY;
	[SerializeField]
	private float m_Duration;
	[SerializeField]
	private float m_Rotation;
	[SerializeField]
	private int m_SelfIndex;

	private float waitTime = 0.3f;

	Transform[] hairs;
	protected override void Start()
	{
		base.Start();
		// GetComponentsInChildren includes this object's own transform at index 0, which is why
		// the animation begins at index 1; at least five transforms are needed.
		hairs = GetComponentsInChildren<Transform>();
	}

	#endregion

	#region strange

	[Inject]
	public HairSalonPutdownHairSignal putDownHairSignal { get; set; }
	protected override void OnRegister()
	{
		base.OnRegister();
		putDownHairSignal.AddListener(Play);
	}
	protected override void OnUnRegister()
	{
		putDownHairSignal.RemoveListener(Play);
		base.OnUnRegister();
	}
	#endregion

	private void Play(int index)
	{
		// Several instances can listen to the same signal; only the one whose m_SelfIndex equals
		// the dispatched index plays.
		if(index == m_SelfIndex)
		{
			StartCoroutine(PlayHairAnim());
		}

	}
	private IEnumerator PlayHairAnim()
	{
		
			int i = 1;
			CCAction.MoveLocalY(hairs[i].gameObject, m_TargetY, m_Duration, LeanTweenType.linear);
			LeanTween.rotateLocal(hairs[i].gameObject, new Vector3(-90, m_Rotation, 0), m_Duration);
			yield return new WaitForSeconds(waitTime);
			Destroy(hairs[i].gameObject);
			i++;
			CCAction.MoveLocalY(hairs[i].gameObject, m_TargetY, m_Duration, LeanTweenType.linear);
			LeanTween.rotateLocal(hairs[i].gameObject, new Vector3(-90, m_Rotation, 0), m_Duration);
			yield return new WaitForSeconds(waitTime);
			Destroy(hairs[i].gameObject);
			i++;
			CCAction.MoveLocalY(hairs[i].gameObject, m_TargetY, m_Duration, LeanTweenType.linear);
			LeanTween.rotateLocal(hairs[i].gameObject, new Vector3(-90, m_Rotation, 0), m_Duration);
			yield return new WaitForSeconds(waitTime);
			Destroy(hairs[i].gameObject);
			i++;
			CCAction.MoveLocalY(hairs[i].gameObject, m_TargetY, m_Duration, LeanTweenType.linear);
			LeanTween.rotateLocal(hairs[i].gameObject, new Vector3(-90, m_Rotation, 0), m_Duration);
			yield return new WaitForSeconds(waitTime);
			Destroy(hairs[i].gameObject);
	}
}
