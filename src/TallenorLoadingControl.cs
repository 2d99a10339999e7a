/*
 * Keeps one loading screen, created on the first show under the UI canvas and after that only
 * switched on and off.
 */
using UnityEngine;
using ZenmeNia;

/// <summary>The loading screen shown over everything while something loads.</summary>
public static class TallenorLoadingControl
{
	private const string k_LoadingPath = "Popup/LoadingUI";

	private static GameObject s_Loading;

	public static void ShowLoadingUI()
	{
		Debug.Log("Loading UI shown");
		// Unity's null check is also true once the object has been destroyed, so a new copy is
		// made then.
		if (s_Loading == null)
		{
			s_Loading = TallenorLoad.Instantiate(k_LoadingPath, TallenorMainController.Canvas_UI.transform);
		}
		s_Loading.SetActive(true);
		// The last sibling draws above the canvas's other children.
		s_Loading.transform.SetAsLastSibling();
	}

	public static void HideLoadingUI()
	{
		Debug.Log("Loading UI hidden");
		if (s_Loading != null)
		{
			s_Loading.SetActive(false);
		}
	}
}
