/*
 * Shows a gold coin for a tap: GenerateStar loads the GymGold prefab, places it at the given world
 * position under ParentGameObject and moves it to flyToTarget over 0.4 s with a click sound.
 * DestoryStar then plays a second click, sends the value through goldFlyToScoreBarFinishSignal and
 * destroys the coin.
 */
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;

public class GymGoldFlyView : GameView
{
	public GameObject ParentGameObject;

	public GameObject flyToTarget;

	private string starPerfabName = "GymGold";

	[Inject]
	public GymData gymData { get; set; }

	[Inject]
	public TabTale.SoundManager soundManager { get; set; }

	[Inject]
	public GoldFlyToScoreBarFinishSignal goldFlyToScoreBarFinishSignal { get; set; }

	protected override void OnRegister()
	{
		base.OnRegister();
	}

	protected override void OnUnRegister()
	{
		base.OnUnRegister();
	}

	private void GenerateStar(int value, Vector3 pos)
	{
		GameObject temstar = Object.Instantiate(Resources.Load(starPerfabName, typeof(GameObject))) as GameObject;
		temstar.transform.SetParent(ParentGameObject.transform);
		temstar.transform.position = pos;
		temstar.transform.localScale = Vector3.one;
		temstar.transform.SetAsLastSibling();
		LeanTween.move(temstar, flyToTarget.transform.position, 0.4f);
		TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06);
		StartCoroutine(DestoryStar(temstar, value));
	}

	private System.Collections.IEnumerator DestoryStar(GameObject star, int value)
	{
		// Sound, signal and removal happen 0.3 s after launch, while the 0.4 s move is still
		// going.
		yield return new WaitForSeconds(0.3f);
		TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
		goldFlyToScoreBarFinishSignal.Dispatch(value);
		Object.Destroy(star.gameObject);
	}
}
