/*
 * Loops the object forever between startPos and endPos with an ease-in-out tween, each leg lasting
 * animtime seconds. frontPanel is shown on the outbound leg and backPanel on the return.
 */
using UnityEngine;
using System.Collections;

public class MapRunner : MonoBehaviour
{
	[SerializeField]
	GameObject frontPanel;
	[SerializeField]
	GameObject backPanel;
	[SerializeField]
	Vector3 startPos;
	[SerializeField]
	Vector3 endPos;
	[SerializeField]
	float animtime = 10;
		
	void Start ()
	{
		// Both panels are hidden and the object reset to startPos before the loop begins.
		frontPanel.SetActive(false);
		backPanel.SetActive(false);
		transform.localPosition = startPos;
		StartCoroutine (Run ());
	}

	IEnumerator Run()
	{
		yield return new WaitForEndOfFrame ();
		while(true){
			frontPanel.SetActive(true);
			LeanTween.moveLocal (gameObject, endPos, animtime).setEase(LeanTweenType.easeInOutSine);
			// Waiting the tween's full duration keeps the panel switch in step with the end of
			// each leg.
			yield return new WaitForSeconds (animtime);
			frontPanel.SetActive(false);
			backPanel.SetActive(true);
			LeanTween.moveLocal (gameObject, startPos, animtime).setEase(LeanTweenType.easeInOutSine);
			yield return new WaitForSeconds (animtime);
			backPanel.SetActive(false);
		}
	}
}
