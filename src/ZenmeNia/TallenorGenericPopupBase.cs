using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Base of popups: on Start it runs Init and ShowPopup (a scale-in, then OnShowFinished). Its buttons
	/// come through the shared click signal; Popup_Close or the back button closes it with a scale-out,
	/// then ClosePopup tells listeners its key and removes it.
	/// </summary>
	public class TallenorGenericPopupBase : GameView, IBackButtonListener
	{
		[SerializeField]
		protected GameObject m_ScaleParent;

		[SerializeField]
		protected float mNormalAniTime = 0.5f;

		/// <summary>The name the closed signal carries; the popup's object name when not set.</summary>
		[SerializeField]
		protected string m_PopupKey;

		protected TallenorMainController m_MainController;

		[Inject]
		public TallenorUIButtonClickSignal buttonClickSignal { get; set; }

		[Inject]
		public TallenorPopupClosedSignal popupClosedSignal { get; set; }

		[Inject]
		public TallenorRemovePopupSignal removePopupSignal { get; set; }

		[Inject]
		public IBackButtonService backButtonService { get; set; }

		protected override void Awake()
		{
			m_MainController = TallenorMainController.Instance;
			if (string.IsNullOrEmpty(m_PopupKey))
			{
				m_PopupKey = name;
			}
			TallenorMainController.OnPopupOpened(this);
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			Init();
			ShowPopup();
		}

		protected override void OnDestroy()
		{
			Clean();
			TallenorMainController.OnPopupClosed(this);
			base.OnDestroy();
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			buttonClickSignal.AddListener(OnUIButtonClick);
			removePopupSignal.AddListener(OnRemovePopup);
			backButtonService.AddListener(this);
		}

		protected override void RemoveListeners()
		{
			buttonClickSignal.RemoveListener(OnUIButtonClick);
			removePopupSignal.RemoveListener(OnRemovePopup);
			backButtonService.RemoveListener(this);
			base.RemoveListeners();
		}

		protected virtual void Init()
		{
		}

		protected virtual void ShowPopup()
		{
			m_ScaleParent.transform.localScale = Vector3.zero;
			LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime)
				.setEase(LeanTweenType.easeOutBack)
				.setIgnoreTimeScale(true)
				.setOnComplete(OnShowFinished);
		}

		protected virtual void OnShowFinished()
		{
		}

		/// <summary>The click signal is shared by all buttons, so an inactive popup ignores it.</summary>
		private void OnUIButtonClick(TallenorUINormalButton button)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			if (button.UseButtonID)
			{
				OnButtonClickWithButtonId(button.ButtonID);
			}
			else
			{
				OnButtonClickWithButtonName(button.ButtonKey);
			}
		}

		private void OnRemovePopup()
		{
			if (TallenorMainController.IsTopPopup(this))
			{
				CloseBtnClick();
			}
		}

		protected virtual void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
		{
			if (buttonID == TallenorUIButtonID.Popup_Close)
			{
				CloseBtnClick();
			}
		}

		protected virtual void OnButtonClickWithButtonName(string buttonName)
		{
		}

		protected virtual void CloseBtnClick()
		{
			LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime)
				.setEase(LeanTweenType.easeInBack)
				.setIgnoreTimeScale(true)
				.setOnComplete(ClosePopup);
		}

		protected virtual void ClosePopup()
		{
			popupClosedSignal.Dispatch(m_PopupKey);
			AppModalView modalView = GetComponent<AppModalView>();
			if (modalView != null)
			{
				modalView.Close();
			}
			else
			{
				Destroy(gameObject);
			}
		}

		/// <summary>Lets go of what the popup holds; runs when it is destroyed.</summary>
		protected virtual void Clean()
		{
		}

		/// <summary>The back button closes the popup; true: handled.</summary>
		protected virtual bool OnBackButtonPress()
		{
			CloseBtnClick();
			return true;
		}

		public bool HandleBackButtonPress()
		{
			return OnBackButtonPress();
		}
	}
}
