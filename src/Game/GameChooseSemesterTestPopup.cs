/*
 * Debug popup that jumps saved progress to a chosen course from 1 to 18. SetCourse clears task
 * records and rewrites the flow step, semester, semester points, year and current dialogue. It
 * then marks earlier story missions complete, sets m_CanEnterScene and closes. ClosePopup loads a
 * scene only after such a choice.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using DG.Tweening;

namespace Game
{
	public class GameChooseSemesterTestPopup : TallenorGenericPopupBase
	{
		[Inject] public GameRecordStateModel recordStateModel {get; set;}
		[Inject] public GameTaskStateModel taskStateModel {get; set;}
		[Inject] public GameGLDData gameGLDData {get ;set;}
		protected override void OnButtonClickWithButtonName (string buttonName)
		{
			base.OnButtonClickWithButtonName (buttonName);
			switch (buttonName) {
			case "Semester1":	SetCourse(1);break;
			case "Semester2":	SetCourse(2);break;
			case "Semester3":	SetCourse(3);break;
			case "Semester4":	SetCourse(4);break;
			case "Semester5":	SetCourse(5);break;
			case "Semester6":	SetCourse(6);break;
			case "Semester7":	SetCourse(7);break;
			case "Semester8":	SetCourse(8);break;
			case "Semester9":	SetCourse(9);break;
			case "Semester10":	SetCourse(10);break;
			case "Semester11":	SetCourse(11);break;
			case "Semester12":	SetCourse(12);break;
			case "Semester13":	SetCourse(13);break;
			case "Semester14":	SetCourse(14);break;
			case "Semester15":	SetCourse(15);break;
			case "Semester16":	SetCourse(16);break;
			case "Semester17":	SetCourse(17);break;
			case "Semester18":	SetCourse(18);break;
			default:	break;
			}
		}

		/// <summary>
		/// Only SetCourse sets this flag, so dismissing the popup without a choice stays in the
		/// current scene.
		/// </summary>
		private bool m_CanEnterScene;

		protected override void ClosePopup ()
		{
			base.ClosePopup ();
			if (m_CanEnterScene)
			{
				// A FlowStep below 7 goes to the cover page. Course 1 sets 0 and course 2 ends at
				// 6, so both land there, while courses 3 to 18 keep 7 and go to the map.
				if(recordStateModel.FlowStep < 7)	TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
				else	TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
		}
		private void SetCourse(int course)
		{
			taskStateModel.taskRecordList.Clear();
			recordStateModel.IsNewSemester = false;
			// Course 1 starts from zero. Any other course N stores semester N-1 with the points
			// from GetCourse(N-1).m_NextCourseNeedXP, so course 5 gives CurSemester 4.
			if(course == 1)
			{
				recordStateModel.FlowStep = 0;
				recordStateModel.CurSemester = 1;
				recordStateModel.CurSemesterPoint = 0;
			}
			else
			{
				recordStateModel.FlowStep = 7;
				recordStateModel.CurSemester = course-1;
				recordStateModel.CurSemesterPoint = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester).m_NextCourseNeedXP;
			}
			// The year comes from the CurSemester already set above, so this line must stay after
			// the branch.
			recordStateModel.CurYear = GetYear(recordStateModel.CurSemester);
			Debug.LogError("~~~~~~~~~~ course-1 : " + (course-1));
			taskStateModel.CleanAllCompletedMission();
			// Completed missions are cleared first so that the story missions marked here for
			// course-1 are not wiped.
			taskStateModel.SetAllStoryMissionComplete(course-1);
			switch(course)
			{
				case 1:	recordStateModel.CurDialogueID = DialogueID.None;break;
				// Course 2 overrides the FlowStep of 7 set above and puts it back to 6.
				case 2:	recordStateModel.FlowStep = 6;recordStateModel.CurDialogueID = DialogueID.DialogueID_7;break;
				case 3: recordStateModel.CurDialogueID = DialogueID.DialogueID_13;break;
				case 4: recordStateModel.CurDialogueID = DialogueID.DialogueID_18;break;
				case 5: recordStateModel.CurDialogueID = DialogueID.DialogueID_28;break;
				case 6: recordStateModel.CurDialogueID = DialogueID.DialogueID_35;break;
				case 7: recordStateModel.CurDialogueID = DialogueID.DialogueID_42;break;
				case 8: recordStateModel.CurDialogueID = DialogueID.DialogueID_46;break;
				case 9: recordStateModel.CurDialogueID = DialogueID.DialogueID_54;break;
				case 10: recordStateModel.CurDialogueID = DialogueID.DialogueID_60;break;
				case 11: recordStateModel.CurDialogueID = DialogueID.DialogueID_66;break;
				case 12: recordStateModel.CurDialogueID = DialogueID.DialogueID_71;break;
				case 13: recordStateModel.CurDialogueID = DialogueID.DialogueID_75;break;
				case 14: recordStateModel.CurDialogueID = DialogueID.DialogueID_79;break;
				case 15: recordStateModel.CurDialogueID = DialogueID.DialogueID_85;break;
				case 16: recordStateModel.CurDialogueID = DialogueID.DialogueID_93;break;
				case 17: recordStateModel.CurDialogueID = DialogueID.DialogueID_98;break;
				case 18: recordStateModel.CurDialogueID = DialogueID.DialogueID_104;break;
				default: break;
			}
			m_CanEnterScene = true;
			CloseBtnClick();
		}
		private int GetYear(int course)
		{
			// Fixed bands: semesters 1 to 3 are year 1, 4 to 8 year 2, 9 to 13 year 3, and
			// anything above is year 4. Values below 1 also give year 1.
			if(course <= 3)	return 1;
			if(course <= 8) return 2;
			if(course <= 13) return 3;
			return 4;
		}
	}
}
