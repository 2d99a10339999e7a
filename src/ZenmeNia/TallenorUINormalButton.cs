using Game;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// A UI button: pressing shrinks it a little, a click plays its sound and tells the shared click
	/// signal (listeners read its ID or its key). Touches are ignored while touch is disabled.
	/// </summary>
	public class TallenorUINormalButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		private const float k_PressScale = 0.9f;

		[SerializeField]
		private bool m_UseButtonID;

		[SerializeField]
		private TallenorUIButtonID m_ButtonID;

		/// <summary>The key listeners get; the object's name when not set.</summary>
		[SerializeField]
		private string m_ButtonKey;

		[SerializeField]
		private TallenorAudioID m_ClickAudio = TallenorAudioID.Button_Click_01;

		/// <summary>The resting scale, taken when the button wakes.</summary>
		protected Vector3 m_OriginalScale;

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		public bool UseButtonID
		{
			get { return m_UseButtonID; }
		}

		public TallenorUIButtonID ButtonID
		{
			get { return m_ButtonID; }
		}

		public string ButtonKey
		{
			get { return string.IsNullOrEmpty(m_ButtonKey) ? name : m_ButtonKey; }
		}

		public Image MainImage
		{
			get { return GetComponent<Image>(); }
		}

		protected virtual bool IsTouchEnabled
		{
			get { return TallenorMainController.Instance == null || TallenorMainController.Instance.TouchEnable; }
		}

		protected override void Awake()
		{
			m_OriginalScale = transform.localScale;
			base.Awake();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (IsTouchEnabled)
			{
				OnButtonPress(true);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			OnButtonPress(false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsTouchEnabled)
			{
				OnClick();
			}
		}

		protected virtual void OnButtonPress(bool press)
		{
			transform.localScale = press ? m_OriginalScale * k_PressScale : m_OriginalScale;
		}

		protected virtual void OnClick()
		{
			Debug.Log("Button click: " + (UseButtonID ? ButtonID.ToString() : ButtonKey));
			if (m_ClickAudio != TallenorAudioID.None)
			{
				TallenorAudio.PlaySound(m_ClickAudio);
			}
			uiButtonClickSignal.Dispatch(this);
		}
	}
}
