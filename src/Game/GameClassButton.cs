/*
 * Builds a dance class button from a class record. It picks the prefab by dance type, shows level
 * pips, a name and a new marker, and forwards clicks through OnClassButtonClick. In semester 2 it
 * steers the player toward Hiphop: the hand tip shows on Hiphop, Ballet gets no press feedback,
 * and non-Hiphop clicks are ignored while the Hiphop level is at most 1.
 */
using UnityEngine;
using System;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
	public class GameClassButton : TallenorUINormalButton 
	{

		private const string balletClassPath = "Class_Ballet";
		private const string hiphopClassPath = "Class_Hiphop";
        private const string jazzClassPath = "Class_Jazz";
        private const string latinClassPath = "Class_Latin";

		[Inject]
		public GameRecordStateModel recordStateModel{ get;set;}
		public Action<GameClassButton> OnClassButtonClick;
		public static GameClassButton Create(GameClassData classData, Transform parent)
		{
			// Dance types other than the four listed fall back to the ballet prefab.
			string path = balletClassPath;
			if (classData.m_DanceType == DanceType.Ballet) {
				path = balletClassPath;
			} else if (classData.m_DanceType == DanceType.Hiphop){
				path = hiphopClassPath;
			}
            else if (classData.m_DanceType == DanceType.Jazz) {
                path = jazzClassPath;
            }
            else if (classData.m_DanceType == DanceType.Latin) {
                path = latinClassPath;
            }
			var xClass = TallenorLoad.Instantiate<GameClassButton> (path, parent, TallenorLoad.TransStayOption.Non);
			xClass.InitInfo (classData);
			return xClass;
		}
		[SerializeField]
		private GameObject[] m_Level;
		[SerializeField]
		private Text m_ClassName;
		[SerializeField]
		private GameObject m_HandTip;
		[SerializeField]
		private GameObject m_NewObj;

		private GameClassData m_ClassData;
		public GameClassData ClassData
		{
			get{ return m_ClassData; }
		}

		private void InitInfo(GameClassData classData)
		{
			m_ClassData = classData;

			// Pips with an index up to m_DanceLevel are shown, so level 2 lights the first three.
			for (int i = 0; i < m_Level.Length; i++) {
				if (i <= m_ClassData.m_DanceLevel) {
					m_Level [i].SetActive (true);
				} else {
					m_Level [i].SetActive (false);
				}
			}
			// Any type other than Ballet, Jazz and Latin gets the Hiphop name.
			if (m_ClassData.m_DanceType == DanceType.Ballet) {
				m_ClassName.text = GameLocalization.Get ("txt_class_ballet");
			} else if(m_ClassData.m_DanceType == DanceType.Jazz){
				m_ClassName.text = GameLocalization.Get ("txt_class_jazz");
			}else if (m_ClassData.m_DanceType == DanceType.Latin)
            {
                m_ClassName.text = GameLocalization.Get("txt_class_latin");
            } 
			else 
			{
				m_ClassName.text = GameLocalization.Get ("txt_class_hiphop");
			}
			// The shown number is the level plus one, so level 0 reads as the class name followed
			// by 1.
			m_ClassName.text = string.Format ("{0} {1}",
					m_ClassName.text,(m_ClassData.m_DanceLevel + 1).ToString());
			if (recordStateModel.CurSemester == 2 && m_ClassData.m_DanceType == DanceType.Hiphop)
			{
				m_HandTip.SetActive (true);
			}
			// The new marker shows only for a class at level 0.
			if (m_ClassData.m_DanceLevel == 0) {
				m_NewObj.SetActive (true);
			}
			else
			{
				m_NewObj.SetActive (false);
			}

		}

		protected override void OnButtonPress (bool press)
		{
			if (recordStateModel.CurSemester == 2 && m_ClassData.m_DanceType == DanceType.Ballet)
				return;
			base.OnButtonPress (press);
		}
		protected override void OnClick ()
		{
			// Only clicks that pass this check hide the hand tip and reach the listener.
			if (recordStateModel.GetDanceTypeLevel (DanceType.Hiphop) <= 1 && recordStateModel.CurSemester == 2
				&& m_ClassData.m_DanceType != DanceType.Hiphop) {
				return;
			}
			m_HandTip.SetActive (false);
			if (OnClassButtonClick != null) {
				OnClassButtonClick.Invoke (this);
			}
		}
	}
}
