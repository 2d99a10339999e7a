/*
 * Runs a shrinking ring used as a timing cue for one skill icon. ShowCircle records the expected
 * skill, allows taps through danceStudioData.SkillIconCanTouch and tweens the ring from full size
 * to zero over one second. If the tween ends untouched it counts as a miss. A tap raised through
 * the shared click signal stops the tween, compares the tapped skill with the expected one and
 * pops in a check mark or a cross through showResult.
 */
using UnityEngine;
using TabTale;

namespace Game
{
	public class GameDanceStudioCircleButton : GameView
	{
		[SerializeField]
		private GameObject m_CircleBG;
		private SkillIcon m_SkillType;

		[SerializeField]
		private GameObject m_V;
		[SerializeField]
		private GameObject m_X;

		[Inject]
		public GameDanceStudioData danceStudioData { get; set;  }
		[Inject]
		public GameDanceStudioSkillIconBtnClickSignal buttonClickSignal { get; set; }

		protected override void AddListeners()
		{
			base.AddListeners();
			buttonClickSignal.AddListener(OnButtonClick);
		}

		protected override void RemoveListeners()
		{
			buttonClickSignal.RemoveListener(OnButtonClick);
			base.RemoveListeners();
		}

		public void ShowCircle(SkillIcon skillType)
		{

			// Taps are allowed only while the ring is shrinking; both the tween's completion and a
			// tap switch this back to false.
			danceStudioData.SkillIconCanTouch = true;
			m_SkillType = skillType; 
			m_CircleBG.transform.localScale = Vector3.one;
			// Finishing the full second without a tap is a miss, so the completion callback shows
			// the cross.
			LeanTween.scale(m_CircleBG, Vector3.zero, 1.0f).setOnComplete(delegate ()
			{
				danceStudioData.SkillIconCanTouch = false;
				Debug.LogError("错误！！！！！");
                Debug.LogError("Miss !!!!!");
                showResult(false);
			});
		}

		private void OnButtonClick(GameDanceStudioSkillIconButton button)
		{
			danceStudioData.SkillIconCanTouch = false;
			// Cancelling the tween here keeps its completion callback from also reporting a miss
			// after a tap.
			LeanTween.cancel(m_CircleBG);
			if (button.m_SkillIcon == m_SkillType)
			{
				Debug.LogError("正确！！！！！");
				Debug.LogError("m_CircleBG.transform.localScale.x is : " + m_CircleBG.transform.localScale.x);
                // The ring's scale at tap time only picks which grade is logged: 0.9 or 0.1 logs
                // Good, 0.7 or 0.3 logs Cool, and anything strictly between 0.4 and 0.6, such as
                // 0.5, logs Perfect.
                if (m_CircleBG.transform.localScale.x >= 0.8f || m_CircleBG.transform.localScale.x <= 0.2f)
                {
                    Debug.LogError("Good !!!!!");
                }
                else if (m_CircleBG.transform.localScale.x >= 0.6f || m_CircleBG.transform.localScale.x <= 0.4f)
                {
                    Debug.LogError("Cool !!!!!");
                }
                else
                {
                    Debug.LogError("Perfect !!!!!");
                }
                showResult(true);
			}
			else 
			{
				Debug.LogError("错误！！！！！");
                showResult(false);
			}
			// The ring is hidden after every tap, right or wrong.
			m_CircleBG.transform.localScale = Vector3.zero;
		}

		private void showResult(bool right)
		{
			if(right)
			{
				// Starting from zero each time makes the easeOutBack pop overshoot and settle at
				// full size before the mark hides itself again.
				m_V.transform.localScale = Vector3.zero;
				m_V.SetActive(true);
				LeanTween.scale(m_V, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(delegate () {
					m_V.SetActive(false);
				});
			}
			else 
			{
				m_X.transform.localScale = Vector3.zero;
				m_X.SetActive(true);
				LeanTween.scale(m_X, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(delegate () {
					m_X.SetActive(false);
				});
			}
		}
	}
}
