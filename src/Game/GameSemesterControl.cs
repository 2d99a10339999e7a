/*
 * Shows the semester progress bar: year, semester label, and points toward the XP the current
 * course needs. FlyStarEffect splits a point total into star flights. Each star's arrival calls
 * starFlyFinished, which adds its share through AddSemesterPointEffect. That method tweens the bar
 * from its displayed value and pulses the control. At full, PlayFullEffect starts a looping flash
 * and particle. The first registered instance is kept statically; later ones remove their own
 * component.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using UnityEngine.UI;
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
	public class GameSemesterControl : GameView 
	{
		[Inject]		
		public GameRecordStateModel recordStateModel{ get;set;}
		[Inject]
		public GameGlobalData gameGlobalData{ get;set;}
		[Inject]
		public GameGLDData gameGLDData{ get;set;}

		[SerializeField]
		private Text m_SemesterProcessTxt;
		[SerializeField]
		private Text m_SemesterTxt;
		[SerializeField]
		private Text m_YearTxt;
		[SerializeField]
		private Image m_SemesterBar;
		[SerializeField]
		private GameObject m_StarObj;
		private int m_CurSemesterCount;
		private int m_CurFillValueMax;
		/// <summary>
		/// LeanTween id of the running fill tween; int.MaxValue means none has started.
		/// </summary>
		private int m_SemesterUniqueId = int.MaxValue;

		public float m_AniTime = 0.3F;


		private static GameSemesterControl semesterCtrl = null;

		public Image flashImage  ;
		public ParticleSystem fullParticle  ;
		public static GameSemesterControl instance
		{
			get {return semesterCtrl;}
		}

		protected override void OnRegister ()
		{
			base.OnRegister ();
			
			if (semesterCtrl != null) 
			{
				Destroy (this);
				return;
			}
			semesterCtrl = this;
	
		}
		protected override void Start ()
		{
			base.Start ();
			flashImage.color = new Color (1, 1, 1, 0);

			UpdateSemesterStatus ();
		}


		protected override void RemoveListeners ()
		{
			// Unsubscribes in case the view goes away while FlyStarEffect is still running.
			GameStarControl.StarFlyFinished -= starFlyFinished;
			base.RemoveListeners ();
		}

		public void UpdateSemesterStatus()
		{
			m_YearTxt.text = recordStateModel.CurYear.ToString ();
			string xStr = GameLocalization.Get ("txt_lock_semester");
			m_SemesterTxt.text = xStr.Replace ("XXX", recordStateModel.CurYearSemester.ToString ());
			m_CurSemesterCount = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester).m_NextCourseNeedXP;
            // Points above the requirement are clamped: 70 points against 50 needed shows 50/50, a
            // full bar and the full effect.
            m_CurFillValueMax = recordStateModel.CurSemesterPoint > m_CurSemesterCount? m_CurSemesterCount : recordStateModel.CurSemesterPoint;
			m_SemesterBar.fillAmount = (float)m_CurFillValueMax / (float)m_CurSemesterCount;
			m_SemesterProcessTxt.text = string.Format ("{0}/{1}", m_CurFillValueMax, m_CurSemesterCount);
			PlayFullEffect (m_SemesterBar.fillAmount == 1);
		}

		public void ClearSemesterStatus()
		{
			m_YearTxt.text = recordStateModel.CurYear.ToString ();
			string xStr = GameLocalization.Get ("txt_lock_semester");
			m_SemesterTxt.text = xStr.Replace ("XXX", recordStateModel.CurYearSemester.ToString ());
			m_CurSemesterCount = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester).m_NextCourseNeedXP;
			m_CurFillValueMax = 0;
			m_SemesterBar.fillAmount = 0;
			m_SemesterProcessTxt.text = string.Format ("{0}/{1}", 0, m_CurSemesterCount);

		}

		public void AddSemesterPointEffect(int point)
		{
			PlayFillEffect ();
			// Once the target already equals the requirement, extra points only pulse the control.
			if (m_CurFillValueMax >= m_CurSemesterCount)
				return;
			
			if (m_SemesterUniqueId != int.MaxValue) {
				LeanTween.cancel (gameObject, m_SemesterUniqueId);
			}
			// The new tween starts from what the bar shows now, so a cancelled fill continues from
			// there. Example: 100 needed, bar at 0.3, target 40; adding 10 tweens from 30 to 50
			// over 0.8 seconds.
			var xFillPoint = (int)(m_SemesterBar.fillAmount * m_CurSemesterCount);
			m_CurFillValueMax = m_CurFillValueMax + point;
			if (m_CurFillValueMax > m_CurSemesterCount) {
				m_CurFillValueMax = m_CurSemesterCount;
			}
			m_SemesterUniqueId = LeanTween.value (gameObject, xFillPoint, m_CurFillValueMax, 0.8f).setOnUpdate ((float value) =>
				{
					m_SemesterBar.fillAmount = value / m_CurSemesterCount;
					m_SemesterProcessTxt.text = string.Format ("{0}/{1}", (int)value, m_CurSemesterCount);
					PlayFullEffect (m_SemesterBar.fillAmount == 1);
				}).uniqueId;
		}



		public IEnumerator FlyStarEffect(Vector3 startPos,int point)
		{
			// Roughly one star per 5 points, at least one, and the last star carries the
			// remainder. For 23 points that gives 4 stars worth 5, 5, 5 and 8. The log fires only
			// for zero or negative points.
			var xCount = Mathf.Clamp (point / 5, 1, int.MaxValue);
			if (point < xCount) {
				Debug.LogError ("Error ! point value must max count value !!!");
			}
			// Touch is disabled while stars fly and restored to its earlier value at the end.
			var xCurTouchEnable = TallenorMainController.Instance.TouchEnable;
			TallenorMainController.Instance.TouchEnable = false;
			GameStarControl.StarFlyFinished += starFlyFinished;
			var xScore =  point / xCount;
			for (int i = 0; i < xCount; i++) 
			{
				if (i == xCount - 1) {
					xScore += point % xCount;
				}
				GameStarControl.Create (m_StarParent, startPos, m_StarObj.transform.position, xScore);
				yield return new WaitForSeconds (0.2F);
			}
			// This final wait lets the last star finish its flight before the callback is
			// unsubscribed.
			yield return new WaitForSeconds (GameStarControl.m_FlyTime);
			GameStarControl.StarFlyFinished -= starFlyFinished;
			TallenorMainController.Instance.TouchEnable = xCurTouchEnable;
		}
		private void starFlyFinished(int point)
		{
			AddSemesterPointEffect (point);
		}
		public IEnumerator ShowSemester()
		{
			transform.SetLocal_Y (40);
			LeanTween.moveLocalY (gameObject, -40, m_AniTime);
			yield return new WaitForSeconds (m_AniTime);
		}
		public IEnumerator HideSemester()
		{
			LeanTween.moveLocalY (gameObject, 40, m_AniTime);
			yield return new WaitForSeconds (m_AniTime);
		}

		public Transform GetStarIcon
		{
			get{return m_StarObj.transform;}
		}

		[SerializeField]
		private Transform m_StarParent;

		private bool isScaleTweening=false;

		/// <summary>
		/// The flag stops overlapping pulses. The pulse scales this control between 1 and 0.96 in a
		/// ping-pong and flashes flashImage from opaque to clear.
		/// </summary>
		private void PlayFillEffect()
		{
			if (isScaleTweening)
				return;
			isScaleTweening=true;
			LeanTween.value (m_StarObj, 1, 0.96f, 0.2f).setLoopCount (4).setEase (LeanTweenType.pingPong).setOnUpdate ((float f) => {

				this.transform.localScale=Vector3.one *f;
			}).setOnComplete(()=>{
				isScaleTweening=false;
			});

			LeanTween.value (flashImage.gameObject, 1, 0, 0.2f).setLoopCount (4).setEase (LeanTweenType.pingPong).setOnUpdate ((float f) => {

				flashImage.color =  new Color(1, 1, 1, f); 
			} );
		}

		private void PlayFullEffect(bool pStart)
		{
			// Once the particle is playing, repeated start calls from the fill tween return here.
			// Every other call stops the particle and cancels all tweens on flashImage, including
			// PlayFillEffect's flash.
			if (fullParticle.isPlaying && pStart)
				return;
			
			fullParticle.Stop ();

			LeanTween.cancel (flashImage.gameObject);

			flashImage.color = new Color (1, 1, 1, 0f); ;

			if (pStart) {
				LeanTween.value (flashImage.gameObject, 0, 1, 1.2F).setLoopPingPong( ).setOnUpdate( (float f)=>{
					flashImage.color = new Color (1, 1, 1, f); ;
				});
				fullParticle.Play ();
			}
		}
	}

}
