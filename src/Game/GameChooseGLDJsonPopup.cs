/*
 * Debug popup that shows raw JSON text from the injected GLD data. Each of six named buttons
 * activates the text panel and fills it with the matching JSON string, and CloseText hides the
 * panel again. Both switches list the same six names and must stay in step.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using DG.Tweening;

namespace Game
{
	public class GameChooseGLDJsonPopup : TallenorGenericPopupBase
	{
		[SerializeField] private GameObject m_TextParent;
		[SerializeField] private Text m_JsonText;
		protected override void OnButtonClickWithButtonName (string buttonName)
		{
			base.OnButtonClickWithButtonName (buttonName);
			switch (buttonName)
			{
				case "EpisodePlan":
				case "LevelProgression":	case "SkillProgression":	case "DanceSkill":	case "GYMSkill":	case "ShowScore":
				ShowTextJson(buttonName);
				break;
				case "CloseText":
				HideTextJson();
				break;
				default:
				break;
			}
		}
		[Inject] public GameGLDData gameGLDData{get;set;}

		private void ShowTextJson(string jsonName)
		{
			// The panel is activated before the text is chosen. A name that matches no case
			// therefore shows the panel with its previous text.
			m_TextParent.SetActive(true);
			switch(jsonName)
			{
				case "EpisodePlan":	m_JsonText.text = gameGLDData.EpisodePlanJsonData; break;
				case "LevelProgression": m_JsonText.text = gameGLDData.LevelProgressionJsonData; break;
				case "SkillProgression": m_JsonText.text = gameGLDData.SkillProgressionJsonData; break;
				case "DanceSkill": m_JsonText.text = gameGLDData.DanceSkillJsonData; break;
				case "GYMSkill": m_JsonText.text = gameGLDData.GYMSkillJsonData; break;
				case "ShowScore": m_JsonText.text = gameGLDData.ShowScoreJsonData; break;
				default:break;
			}
		}

		private void HideTextJson()
		{
			m_TextParent.SetActive(false);
		}
	}
}
