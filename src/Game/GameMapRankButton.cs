/*
 * Map rank button whose image is shown only when the record model holds the MapRankBtnShowed key,
 * checked once at Start.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
	public class GameMapRankButton : TallenorUINormalButton
	{
		[SerializeField]
		private GameObject m_RankImage;

		private readonly string mapRankBtnKey = "MapRankBtnShowed";

		protected override void Start()
		{
			m_RankImage.SetActive(TallenorRoot.GetInstance<GameRecordStateModel>().HasKey(mapRankBtnKey));
			base.Start();
		}

		protected override void OnButtonPress(bool press)
		{
			// Presses are ignored while the rank image is hidden or the current scene is not the
			// map; OnClick applies the same two checks, so the base press feedback and the click
			// only fire when both conditions hold.
			if (!m_RankImage.activeSelf)
				return;

			if (TallenorRoot.GetInstance<GameGlobalData>().CurSceneID != TallenorSceneID.Map)
				return;

			base.OnButtonPress(press);
		}

		protected override void OnClick()
		{
			if (!m_RankImage.activeSelf)
				return;

			if (TallenorRoot.GetInstance<GameGlobalData>().CurSceneID != TallenorSceneID.Map)
				return;

			base.OnClick();
		}
	}
}
