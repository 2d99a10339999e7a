using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Game;

/// <summary>
/// Debug button that completes a scene with a full score. It hides itself unless IsGenericSceneGod
/// is set.
/// </summary>
public class GenericSceneGod : TallenorUINormalButton
{
	[Inject]
	public FinishedStarCompleteSignal finishedStarCompleteSignal {get; set;}
	[Inject] public Game.GameGlobalData gameGlobalData{get;set;}
	/// <summary>
	/// The max star display image.
	/// </summary>
	[SerializeField] private Image m_FillImage;
	/// <summary>
	/// Show the score eg: 100/100
	/// </summary>
	[SerializeField] private Text m_ScoreText;
	[SerializeField] private GoldScoreBarView m_GoldScoreView;
	/// <summary>
	/// A boolean identify touch once only.
	/// </summary>
	bool hasClicked;

	protected override void Start()
	{
		base.Start();
		if (!gameGlobalData.IsGenericSceneGod)
		{
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	protected override void OnClick()
	{
		base.OnClick();
		// hasClicked keeps the completion signal from firing twice for one button instance.
		if (!hasClicked)
		{
			m_FillImage.fillAmount = 1;
			m_ScoreText.text = "100/100";
			finishedStarCompleteSignal.Dispatch ();
			hasClicked = true;
			gameGlobalData.m_SceneScore = 100;
			m_GoldScoreView.value = 100;
		}
	}
}
