/*
 * Shows a popup for choosing the next dance class. It titles itself with the current year and
 * semester, then builds and lays out one button per class returned by the episode plan. Only the
 * first button click counts: it plays a sound and a particle, blocks touch for half a second, then
 * calls CloseBtnClick. ClosePopup writes the choice into the record model. The back button never
 * closes the popup without a choice; it picks a button for the player.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;


namespace Game
{
	public class GameChooseSemesterPopup : TallenorGenericPopupBase
	{
		[Inject]
		public GameRecordStateModel recordStateModle{ get;set;}
		[Inject]
		public GameGLDData gameGLDData{ get;set;}
		[Inject]
        public GameTaskStateModel taskStateModel { get; set; }

		[SerializeField]
		private Text m_TitleTxt;
		[SerializeField]
		private Image m_TitleImage;
		private GameClassButton[] m_ClassButtons;
		/// <summary>
		/// Set by the first accepted click and never reset here, so later clicks and back presses
		/// are ignored.
		/// </summary>
		private bool m_ButtonClick = false;
		/// <summary>
		/// Chosen class read by ClosePopup; it stays null until a button has been clicked.
		/// </summary>
		private GameClassData curClassData;

		[SerializeField]
		private RectTransform m_ContentBGParentRect;
		[SerializeField]
		private RectTransform m_ContentBGRect_Cornor_0;
		[SerializeField]
		private RectTransform m_ContentBGRect_Cornor_1;
		[SerializeField]
		private RectTransform m_ContentBGRect_Cornor_2;
		[SerializeField]
		private RectTransform m_ContentBGRect_Cornor_3;
		[SerializeField]
		private RectTransform m_ContentBGRect_Line_0;
		[SerializeField]
		private RectTransform m_ContentBGRect_Line_1;
		[SerializeField]
		private RectTransform m_ContentBGRect_Line_2;
		[SerializeField]
		private RectTransform m_ContentBGRect_Line_3;
		[SerializeField]
		private RectTransform[] m_ContentBGPageRects;
		[SerializeField]
		private RectTransform m_TitleRect;
		[SerializeField]
		private RectTransform m_LineRect;
		protected override void Init ()
		{
			base.Init ();
			m_TitleTxt.text = recordStateModle.CurYear.ToString();
            // CurYearSemester values 1 to 4 pick a semester title sprite and 5 picks the exam one;
            // any other value leaves the image as it is.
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
			GameEpisodePlanData xPlan = gameGLDData.m_EpisodePlanData;
			var dataList = xPlan.GetNextClassDatas();
			// Two or fewer classes fit a smaller 650 by 500 panel; longer lists keep the prefab's
			// size.
			if (dataList.Count <= 2)
			{
				SetPopSize (650, 500);
			}
			m_ClassButtons = new GameClassButton[dataList.Count];
			for(int i = 0; i < dataList.Count; i++)
			{
				var xButton = GameClassButton.Create (dataList[i], m_ScaleParent.transform);
				xButton.transform.localPosition = GetClassButtonPos(i,dataList.Count);
				m_ClassButtons [i] = xButton;
				m_ClassButtons[i].OnClassButtonClick += OnClassButtonClick;
			}
		}
		protected override void RemoveListeners ()
		{
			for(int i = 0; i < m_ClassButtons.Length ; i ++)
				m_ClassButtons[i].OnClassButtonClick -= OnClassButtonClick;
			base.RemoveListeners ();
		}
		/// <summary>
		/// Fixed local positions for up to four buttons. One is centred; two share a row at y -50;
		/// three put the third centred below the first row; four form a two by two grid. Any other
		/// count puts the button at the origin.
		/// </summary>
		private Vector3 GetClassButtonPos(int index, int count)
		{
			switch (count) {
			case 1:
				return new Vector3 (0, -50, 0);
			case 2:
				if (index == 0)
					return new Vector3 (-140, -50, 0);
				return new Vector3 (150, -50, 0);
			case 3:
				if (index == 0)
					return new Vector3 (-140, 20, 0);
				if (index == 1)
					return new Vector3 (150, 20, 0);
				return new Vector3 (0, -200, 0);
			case 4:
				if (index == 0)
					return new Vector3 (-140, 20, 0);
				if (index == 1)
					return new Vector3 (150, 20, 0);
				if (index == 2)
					return new Vector3 (-140, -200, 0);
				return new Vector3 (150, -200, 0);
			}
			return Vector3.zero;
		}
		private void OnClassButtonClick(GameClassButton classButton)
		{
			if (m_ButtonClick) {
				return;
			}
			m_ButtonClick = true;
			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_07);
			GameObject xTnsti = TallenorLoad.Instantiate ("semester_class_particle", m_ScaleParent.transform, TallenorLoad.TransStayOption.Non);
			xTnsti.transform.position = classButton.gameObject.transform.position;
			Destroy (xTnsti, 1f);
			curClassData = classButton.ClassData;
			// Touch stays off during the 0.5 second delay so nothing else reacts before closing;
			// the callback turns touch back on first.
			TallenorMainController.Instance.TouchEnable = false;
			LeanTween.delayedCall (500f / 1000f, () => {
				TallenorMainController.Instance.TouchEnable = true ;

				CloseBtnClick();
			});
		}
		protected override void ClosePopup ()
		{
			// Order matters: the old curSelectDanceType has its level raised by one before it is
			// replaced. If the chosen type is the same one, the later SetDanceTypeLevel overwrites
			// the raised level with the class's m_DanceLevel.
			int level = recordStateModle.GetDanceTypeLevel (recordStateModle.curSelectDanceType);
			recordStateModle.SetDanceTypeLevel (recordStateModle.curSelectDanceType, level + 1);

			var xClassData = curClassData;
			recordStateModle.curSelectDanceType = xClassData.m_DanceType;
			recordStateModle.SetDanceTypeLevel (xClassData.m_DanceType, xClassData.m_DanceLevel);
            taskStateModel.recordDanceType = xClassData.m_DanceType;
			base.ClosePopup ();
		}
		/// <summary>
		/// Always returns true, so the press is consumed here; nothing happens while touch is
		/// disabled or after a click.
		/// </summary>
		protected override bool OnBackButtonPress ()
		{
			if (m_MainController != null) 
			{
				if (!m_MainController.TouchEnable) {
					return true;
				}
			}
			if (m_ButtonClick) 
			{
				return true;
			}
			// Early in the flow (FlowStep below 7) with two or more buttons, back picks a Hiphop
			// class if one is shown, or the last such button if there are several, and otherwise
			// the second button. Later in the flow it picks the first button. With no buttons it
			// does nothing.
			if (recordStateModle.FlowStep < 7 && m_ClassButtons.Length >= 2) 
			{
				var xButton = m_ClassButtons [1];
				for (int i = 0; i < m_ClassButtons.Length; i++) {

					if (m_ClassButtons [i].ClassData.m_DanceType == DanceType.Hiphop) {
						xButton = m_ClassButtons [i];
					}
				}
				OnClassButtonClick (xButton);
			}
			else 
			{
				if (m_ClassButtons.Length >= 1) 
				{
					OnClassButtonClick (m_ClassButtons [0]);
				}

			}
			return true;
		}
		/// <summary>
		/// Resizes the background frame and moves its pieces to fit. For 650 by 500, the corners
		/// sit at x ±314 and y ±239, 11 units inside each edge. The page rects top out at y 231
		/// with height 460. The title sits on the top edge at y 250, and the line rect at y 125.
		/// </summary>
		private void SetPopSize(float width, float height)
		{
			m_ContentBGParentRect.SetSize (new Vector2 (width, height));
			var xX = width / 2 - 11;
			var xY = height / 2 - 11;
			m_ContentBGRect_Cornor_0.localPosition = new Vector3 (-xX, xY, 0);
			m_ContentBGRect_Cornor_1.localPosition = new Vector3 (xX, xY, 0);
			m_ContentBGRect_Cornor_2.localPosition = new Vector3 (-xX, -xY, 0);
			m_ContentBGRect_Cornor_3.localPosition = new Vector3 (xX, -xY, 0);
			foreach (var xRect in m_ContentBGPageRects) {
				xRect.localPosition = new Vector3 (0, height / 2 - 19, 0);
				xRect.SetHeight (height - 40);
			}
			m_ContentBGRect_Line_0.localPosition = new Vector3 (0, height / 2 - 11.5f, 0);
			m_ContentBGRect_Line_0.SetWidth (width - 108);
			m_ContentBGRect_Line_1.localPosition = new Vector3 (0, -(height / 2 - 11.5f), 0);
			m_ContentBGRect_Line_1.SetWidth (width - 108);
			// The side lines get height minus 108 through SetWidth, so their length follows the
			// panel's height, not its width.
			m_ContentBGRect_Line_2.localPosition = new Vector3 (-(width / 2 - 11.5f), 0, 0);
			m_ContentBGRect_Line_2.SetWidth (height - 108);
			m_ContentBGRect_Line_3.localPosition = new Vector3 (width / 2 - 11.5f, 0, 0);
			m_ContentBGRect_Line_3.SetWidth (height - 108);
			m_TitleRect.localPosition = new Vector3 (0, height / 2, 0);
			m_LineRect.localPosition = new Vector3 (0, height / 2 - 125, 0);
		}
	}
}
