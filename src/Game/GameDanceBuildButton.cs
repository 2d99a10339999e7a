/*
 * Shows a map building as a zoomed-in close-up and hides it again. OnClick records the building
 * group's current local position and scale, then passes the button to onButtonClick. ShowBuild
 * zooms the group to the target pose and pops up two child buildings. ClickScreenMask runs the
 * reverse and restores the recorded pose. SetBuildStatus sets the locked flag that ShowBuild
 * checks to decide whether to open a store popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using ZenmeNia;
using System;
using UnityEngine.UI;
using Game;
using Zenject;

namespace Game
{
	public class GameDanceBuildButton : TallenorUINormalButton
	{
		[SerializeField]
		private GameObject m_DressupBuild;
		[SerializeField]
		private GameObject m_DanceStudioBuild;
		[SerializeField]
		private Vector3 m_TargetPos;
		[SerializeField]
		private Vector3 m_TargetScale;
		[SerializeField]
		private GameObject m_ScreenMask;
		[SerializeField]
		private GameObject m_GrayMask;
		[SerializeField]
		private GameObject m_MapBuildingParent;
		[SerializeField]
		private ScrollRect m_ScrollRect;

		/// <summary>
		/// Set only in OnClick and restored by HideBuid; if HideBuid runs before any click, both
		/// are still their default zero vectors.
		/// </summary>
		private Vector3 m_NormalPos;
		private Vector3 m_NormalScale;

		/// <summary>
		/// Starts as a no-op lambda, so OnClick can invoke it without a null check.
		/// </summary>
		public Action<GameDanceBuildButton> onButtonClick = _ => { };

		public DanceType m_DanceType;
		private bool m_IsLocked;

		[SerializeField]
		private Image[] m_LockChangeImage;

		[Inject]
		public GameGlobalData gameGlobalData
		{
			get;
			set;
		}

		protected override void OnClick()
		{
			// Captured before onButtonClick runs, so the saved pose is the one from before any
			// zoom.
			m_NormalPos = m_MapBuildingParent.transform.localPosition;
			m_NormalScale = m_MapBuildingParent.transform.localScale;
			onButtonClick(this);
		}

		public void SetBuildStatus(bool isLock)
		{
			m_IsLocked = isLock;
			// Locked images are tinted mid-gray (150 of 255 per channel); unlocked ones get white,
			// which leaves the sprite's own colors unchanged.
			if (m_IsLocked)
			{
				foreach (var image in m_LockChangeImage)
				{
					image.color = new Color32(150, 150, 150, 255);
				}
			}
			else
			{
				foreach (var image in m_LockChangeImage)
				{
					image.color = new Color32(255, 255, 255, 255);
				}
			}

		}

		public IEnumerator ShowBuild()
		{
			// Touch and scrolling stay off for the whole transition; the 1 second wait outlasts
			// the 0.8 second tweens, so the group has settled before the next step.
			TallenorMainController.Instance.TouchEnable = false;
			m_ScrollRect.enabled = false;
			LeanTween.scale(m_MapBuildingParent, m_TargetScale, 0.8f).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveLocal(m_MapBuildingParent, m_TargetPos, 0.8f).setEase(LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds(1f);

			// Raises this canvas's sorting order to 3 while the close-up is shown; HideBuid sets
			// it back to 1.
			GetComponent<Canvas>().sortingOrder = 3;
			m_GrayMask.transform.position = Vector3.zero;
			m_GrayMask.SetActive(true);
			m_ScreenMask.transform.position = Vector3.zero;
			m_ScreenMask.SetActive(true);
			// A scale of -1 on x shows this building mirrored horizontally.
			LeanTween.scale(m_DressupBuild, new Vector3(-1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
			LeanTween.scale(m_DanceStudioBuild, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
			yield return new WaitForSeconds(0.5f);
			yield return new WaitForSeconds(0.2f);
			// Runs after the 0.5 second pop-in plus a further 0.2 second pause; a locked build
			// opens the mini store for the store id mapped from m_DanceType.
			if (m_IsLocked)
			{
				TallenorMainController.Instance.ShowMiniStorePopup(gameGlobalData.GetStoreIdByDance(m_DanceType), TallenorMiniStoreOpenType.ItemClickMiniStore);
				GameFlurry.m_CurStoreTrigger = StoreTrigger.uncontrolled;
			}

			TallenorMainController.Instance.TouchEnable = true;
		}

		public void ClickScreenMask()
		{
			StartCoroutine(HideBuid());
		}
		private IEnumerator HideBuid()
		{
			// Clears the map manager's reference to the shown button before the close animation
			// starts.
			FindObjectOfType<GameMapSceneManager>().m_ShowDanceBuildBtn = null;

			TallenorMainController.Instance.TouchEnable = false;
			LeanTween.scale(m_DressupBuild, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
			LeanTween.scale(m_DanceStudioBuild, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
			yield return new WaitForSeconds(0.5f);
			m_ScreenMask.SetActive(false);
			m_GrayMask.SetActive(false);
			// Reverses ShowBuild: the children shrink to zero and the masks hide before the group
			// returns to the pose saved in OnClick.
			GetComponent<Canvas>().sortingOrder = 1;

			LeanTween.scale(m_MapBuildingParent, m_NormalScale, 0.8f).setEase(LeanTweenType.easeInQuad);
			LeanTween.moveLocal(m_MapBuildingParent, m_NormalPos, 0.8f).setEase(LeanTweenType.easeInQuad);
			yield return new WaitForSeconds(1f);
			m_ScrollRect.enabled = true;
			TallenorMainController.Instance.TouchEnable = true;
		}
	}

}
