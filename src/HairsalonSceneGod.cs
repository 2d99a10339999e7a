/*
 * Debug button for the hair salon scene that deactivates itself on Start when the global
 * IsGenericSceneGod flag is off. Otherwise its first click fills the star bar, sets the scene
 * score and gold bar to 100, dispatches star-complete and advances the salon to the Curler step.
 * hasClicked makes any later click do nothing.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Game;

public class HairsalonSceneGod : TallenorUINormalButton
{
	[Inject]
	public FinishedStarCompleteSignal finishedStarCompleteSignal {get; set;}
	[Inject] public Game.GameGlobalData gameGlobalData{get;set;}
	[Inject] public HairSalonToNextStepSignal toNextStepSignal{get;set;}
	[SerializeField] private Image m_FillImage;
	[SerializeField] private Text m_ScoreText;
	[SerializeField] private GoldScoreBarView m_GoldScoreView;
	bool hasClicked;

	protected override void Start()
	{
		base.Start();
		if (!gameGlobalData.IsGenericSceneGod)
			gameObject.SetActive (false);
	}

	protected override void OnClick()
	{
		base.OnClick();
		if (!hasClicked)
		{
			m_FillImage.fillAmount = 1;
			gameGlobalData.m_SceneScore = 100;
			m_GoldScoreView.value = 100;
			finishedStarCompleteSignal.Dispatch ();
			hasClicked = true;
			toNextStepSignal.Dispatch (HairsalonCategory.Curler);
		}
	}
}
