/*
 * Semester-completion popup. On Init it shows the current year and picks title art for the
 * semester. When shown, it plays two particle systems and a firework sound. On close it advances
 * the record model: one more contest ticket, the next semester, points reset to 0, and a new year
 * after a final exam. After the base close it dispatches a fly-reward signal for one ticket.
 * m_IsCloseing makes that progress apply only once, however many close requests arrive.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using strange.extensions.dispatcher.eventdispatcher.api;
using ZenmeNia;

/// <summary>
/// Plain task record with defaults of mission 1, semester 1 and 25 reward experience; its check
/// list starts empty rather than null.
/// </summary>
public class TaskRecordData{
    public MissionType curMissionType;
    public int taskId;
    public TaskType curTaskType;
    public DanceType curDanceType;
    public bool isLocked;
    public int missionId=1;
    public int targetSemester=1;
    public string taskTittle = string.Empty;
    public string describeContent = string.Empty;
    public int rewardExp = 25;
    public string flurryName = string.Empty;
    public List<TaskCheckLine> checkList=new List<TaskCheckLine>();

}

namespace Game
{
	public class GameTicketCollectPopup : TallenorGenericPopupBase
	{
		[SerializeField]
		UnityEngine.UI.Text m_TitleTxt;
        [SerializeField]
        Image m_TitleImage;
		bool m_IsClickCollect = false;
		[SerializeField]
		ParticleSystem m_PaperParticle;
        [SerializeField]
        ParticleSystem m_PuppyParticle;

		[Inject]
		public GameRecordStateModel recordStateModle {get;set;}

        [Inject]
        public GameGLDData gameGLDData { get; set; }

        [Inject]
        public GameGlobalData globalData { get; set; }

		protected override void Init()
		{
			base.Init();

            m_TitleTxt.text = recordStateModle.CurYear.ToString();

            // Semesters 1 to 4 get their own title texture and 5 gets the exam texture; any other
            // value leaves the image as it was.
            switch (recordStateModle.CurYearSemester)
            {
                case 1:
                    TallenorSprite.SetSprite(m_TitleImage, GameLocalization.Get("texture_semester1_title"));
                    break;
                case 2:
                    TallenorSprite.SetSprite(m_TitleImage, GameLocalization.Get("texture_semester2_title"));
                    break;
                case 3:
                    TallenorSprite.SetSprite(m_TitleImage, GameLocalization.Get("texture_semester3_title"));
                    break;
                case 4:
                    TallenorSprite.SetSprite(m_TitleImage, GameLocalization.Get("texture_semester4_title"));
                    break;
                case 5:
                    TallenorSprite.SetSprite(m_TitleImage, GameLocalization.Get("txt_semester_exam"));
                    break;
            }
		}

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);
            if (buttonName == "CollectTicket")
            {
                // Set before the close call so the analytics below can tell a collect click apart
                // from a plain close.
                m_IsClickCollect = true;
                CloseBtnClick();
            }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            Debug.LogError("~~~~~~~~~~~~ : " + SystemInfo.deviceModel);

            // On device models whose name contains this string, the particles and the sound are
            // skipped.
            if (SystemInfo.deviceModel.Contains("SM-T111"))
            {
                return;
            }

            m_PaperParticle.Play();
            m_PuppyParticle.Play();
            TallenorAudio.PlaySound("sound_effect/firework");
        }

		bool m_IsCloseing = false;
		protected override void CloseBtnClick()
		{
            // Repeat close requests return here, so the ticket and semester advance below happen
            // once per popup.
            if (m_IsCloseing)
            {
                return;
            }

            // These analytics events are sent only while FlowStep is below 7.
            if (recordStateModle.FlowStep < 7)
            {
                if (m_IsClickCollect)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_44_LevelUp_popup_collect_click");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_45_LevelUp_popup_close_click");
                }
            }

            m_IsCloseing = true;

            // The course is read before CurSemester is incremented, so the final-exam check
            // applies to the semester just finished.
            var t_CurSemasterData = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModle.CurSemester);

            if (t_CurSemasterData.m_IsFinalExam)
            {
                // The year advances only when the finished course is a final exam.
                recordStateModle.CurYear++;
            }

            recordStateModle.ContestTickets += 1;
            recordStateModle.CurSemester++;
            recordStateModle.CurSemesterPoint = 0;
            GameCenterData.Instance.SetCompleteCourseAchievements();
            // Expects a GameSemesterControl to exist in the scene; FindObjectOfType returns null
            // otherwise and this call would throw.
            GameObject.FindObjectOfType<GameSemesterControl>().UpdateSemesterStatus();

            t_CurSemasterData = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModle.CurSemester);

            // The base close runs only after the model has been updated.
            base.CloseBtnClick();
		}

        protected override void ClosePopup()
        {
            base.ClosePopup();

            // Builds the reward data after the base close: type Ticket, count 1, with the ticket
            // icon.
            DailyRewardItemData t_Data = new DailyRewardItemData();
            t_Data.type = DailyRewardType.Ticket;
            t_Data.count = 1;
            t_Data.itemIcon = "daily_Bonus_ticket";

            globalData.flyRewardIconSignal.Dispatch(t_Data);
        }
	}

}
