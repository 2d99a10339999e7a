/*
 * Builds a semester report card when the popup starts. It computes a grade for each of the four
 * dances from the record model's levels, a style grade from the semester number, and the last show
 * grade. It averages these into an overall grade and writes that back to
 * recordStateModel.LastGradesLevel. Dances whose class status at index 0 is -1 show "-" and are
 * left out of the average. On show, the panel slides in from the clicked button's position, and
 * when the show animation ends it plays particles and a firework sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenmeNia;

namespace Game
{
    public class GameReportCardPopup : TallenorGenericPopupBase
    {

        [SerializeField]
        Text m_Semester, m_Ballet, m_Hiphop, m_Latin, m_Jazz, m_Style, m_Show, m_Grade;

		[Inject]
		public GameGlobalData gameGlobalData {get; set;}
		[Inject]
		public GameRecordStateModel recordStateModel {get; set;}

        private Vector3 StartPos;
        public Vector3 m_ClickButtonPos = Vector3.zero;

        [SerializeField]
        private ParticleSystem m_PaperParticle;
        [SerializeField]
        private ParticleSystem m_PuppyParticle;
        /// <summary>
        /// Number of dances marked as not taken (status -1). It is subtracted from the divisor of
        /// the overall average.
        /// </summary>
        private int m_Count = 0;


        /// <summary>
        /// These start at 1 and Start overwrites them. A skipped dance is set to 0 so it adds
        /// nothing to the sum.
        /// </summary>
        private int m_BalletGrade = 1;
        private int m_HiphopGrade = 1;
        private int m_LatinGrade = 1;
        private int m_JazzGrade = 1;
        private int m_StyleGrade = 1;
        private int m_ShowGrade = 1;
        private int m_TotalGrade = 1;

        protected override void Start()
        {
            m_Semester.text = gameGlobalData.GetYearSemesterString(recordStateModel.CurSemester);
            // Each dance grade comes from its level through GetClassGrades, even if the status
            // check below later replaces it with 0.
            m_BalletGrade = GetClassGrades(DanceType.Ballet, recordStateModel.GetDanceTypeLevel(DanceType.Ballet));
            m_HiphopGrade = GetClassGrades(DanceType.Hiphop, recordStateModel.GetDanceTypeLevel(DanceType.Hiphop));
            m_LatinGrade = GetClassGrades(DanceType.Latin, recordStateModel.GetDanceTypeLevel(DanceType.Latin));
            m_JazzGrade = GetClassGrades(DanceType.Jazz, recordStateModel.GetDanceTypeLevel(DanceType.Jazz));

            // A status of -1 for the class at index 0 marks the dance as not taken. It displays
            // "-", scores 0 and bumps m_Count.
            if (recordStateModel.GetClassStatus(DanceType.Ballet, 0) == -1)
            {
                m_Count++;
                m_Ballet.text = "-";
                m_BalletGrade = 0;
            }
            else
            {
                m_Ballet.text = gameGlobalData.GetGradeWithLevel(m_BalletGrade);
            }

            if (recordStateModel.GetClassStatus(DanceType.Hiphop, 0) == -1)
            {
                m_Count++;
                m_Hiphop.text = "-";
                m_HiphopGrade = 0;
            }
            else
            {
                m_Hiphop.text = gameGlobalData.GetGradeWithLevel(m_HiphopGrade);
            }

            if (recordStateModel.GetClassStatus(DanceType.Latin, 0) == -1)
            {
                m_Count++;
                m_Latin.text = "-";
                m_LatinGrade = 0;
            }
            else
            {
                m_Latin.text = gameGlobalData.GetGradeWithLevel(m_LatinGrade);
            }

            if (recordStateModel.GetClassStatus(DanceType.Jazz, 0) == -1)
            {
                m_Count++;
                m_Jazz.text = "-";
                m_JazzGrade = 0;
            }
            else
            {
                m_Jazz.text = gameGlobalData.GetGradeWithLevel(m_JazzGrade);
            }

            // Style and show grades are always counted, so at most four of the six terms are
            // skipped and the divisor is never below 2.
            m_StyleGrade = GetStyleGrades();
            m_Style.text = gameGlobalData.GetGradeWithLevel(m_StyleGrade);

            m_ShowGrade = recordStateModel.LastShowLevel;
            m_Show.text = gameGlobalData.GetGradeWithLevel(m_ShowGrade);

            // Integer average over the counted grades. For example, ballet 3, hiphop 2, latin
            // skipped (0), jazz 4, style 3 and show 2 give 14 / (6 - 1) = 2.
            m_TotalGrade = (m_BalletGrade + m_HiphopGrade + m_LatinGrade + m_JazzGrade + m_StyleGrade + m_ShowGrade) / (6 - m_Count);
            m_Grade.text = gameGlobalData.GetGradeWithLevel(m_TotalGrade);

            // Stored so GameTopDancersPopup can place the player's row with this grade.
            recordStateModel.LastGradesLevel = m_TotalGrade;

            // Called after all texts are filled in.
            base.Start();
        }

        protected override void ShowPopup()
        {
            base.ShowPopup();
            // Converts the button's world position to screen space with the UI camera, then into
            // the dialog canvas camera's world space, so the panel starts where the user tapped.
            Vector3 pScreenPos = TallenorMainController.UICamera.WorldToScreenPoint(m_ClickButtonPos);
            StartPos = GameObject.Find("DialogCanvas Camera").GetComponent<Camera>().ScreenToWorldPoint(pScreenPos);
            // A zero position means no button was set. Starting at the panel's own position makes
            // the tween below a no-op move.
            if (m_ClickButtonPos == Vector3.zero)
                StartPos = m_ScaleParent.transform.position;
            // The resting position is saved before the panel jumps to StartPos, then the panel
            // tweens back to it over mNormalAniTime.
            Vector3 tPos = m_ScaleParent.transform.position;
            m_ScaleParent.transform.position = StartPos;
            LeanTween.move(m_ScaleParent.gameObject, tPos, mNormalAniTime).setEase(LeanTweenType.easeInOutSine);
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            // Particles and sound are skipped when the device model string contains this text.
            if (!SystemInfo.deviceModel.Contains("SM-T111"))
            {
                m_PaperParticle.Play();
                m_PuppyParticle.Play();
                TallenorAudio.PlaySound("sound_effect/firework", false);
            }
        }

        IEnumerator StartTime()
        {
            yield return new WaitForSeconds(5.0f);
            CloseBtnClick();
        }

        /// <summary>
        /// Maps a level to a grade number where a lower count gives a higher number. If the dance
        /// is not the currently selected type, the level is first reduced by one. Ballet maps
        /// counts 0..4 to 5..1, and other dances map 0..3 to 4..1. Any other count, including -1,
        /// leaves the grade at 1. For example, hiphop at level 2 while ballet is selected gives
        /// count 1 and grade 3.
        /// </summary>
        private int GetClassGrades(DanceType type, int level)
        {
            int grade = 1;
            int count = level;
            if (recordStateModel.curSelectDanceType != type)
                count--;
            switch (type)
            {
                case DanceType.Ballet:
                    switch (count)
                    {
                        case 0:
                            grade = 5;
                            break;
                        case 1:
                            grade = 4;
                            break;
                        case 2:
                            grade = 3;
                            break;
                        case 3:
                            grade = 2;
                            break;
                        case 4:
                            grade = 1;
                            break;
                    }
                    break;

                default:
                    switch (count)
                    {
                        case 0:
                            grade = 4;
                            break;
                        case 1:
                            grade = 3;
                            break;
                        case 2:
                            grade = 2;
                            break;
                        case 3:
                            grade = 1;
                            break;
                    }
                    break;
            }

            return grade;
        }

        /// <summary>
        /// Fixed semester-to-grade table. Semester 12 yields 3 while semesters 10, 11 and 13–16
        /// yield 2. Semesters outside 1–18 fall through to 1.
        /// </summary>
        private int GetStyleGrades()
        {
            int grade = 1;

            switch (recordStateModel.CurSemester)
            {
                case 1:
                case 2:
                    grade = 5; break;
                case 3:
                case 4:
                case 5:
                    grade = 4; break;
                case 6:
                case 7:
                case 8:
                case 9:
                    grade = 3; break;
                case 10:
                case 11:
                    grade = 2; break;
                case 12:
                    grade = 3; break;
                case 13:
                case 14:
                case 15:
                case 16:
                    grade = 2; break;
                case 17:
                case 18:
                    grade = 1; break;
            }

            return grade;
        }
    }
}
