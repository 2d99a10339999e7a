/*
 * A five-second try-again popup. When shown it counts down on m_ClockTxt, then closes with
 * needRestartGame false. The "tryagain_v" button closes with true and "tryagain_x" with false.
 * m_Close lets only the first of these decide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

public class GameGymTryAgainPopup : TallenorGenericPopupBase
{
	[Inject] public	GymData	gymData	{ get; set; }

	[SerializeField]
	Text m_ClockTxt;

	const int m_CountTime = 5;	//显示5秒

	protected override void OnShowFinished()
	{
		base.OnShowFinished();
		StartCoroutine(ShowFinishTime());
	}

	IEnumerator ShowFinishTime()
	{
		int startTime = m_CountTime;
		// D2 pads to two digits, so 5 shows "00:05", and five one-second waits end at "00:00".
		m_ClockTxt.text = string.Format("00:{0:D2}", startTime);
		while (startTime > 0)
		{
			yield return new WaitForSeconds(1f);
			startTime--;
			m_ClockTxt.text = string.Format("00:{0:D2}", startTime);
		}
		yield return new WaitForSeconds(0.5f);
		if (!m_Close)
		{
			gymData.needRestartGame = false;
			CloseBtnClick();
		}
	}
	/// <summary>
	/// Set by CloseBtnClick, so a later click or timeout cannot change needRestartGame.
	/// </summary>
	bool m_Close;
	protected override void OnButtonClickWithButtonName(string buttonName)
	{
		base.OnButtonClickWithButtonName(buttonName);
		switch (buttonName)
		{
			case "tryagain_v":
				if (!m_Close)
				{
					gymData.needRestartGame = true;
					CloseBtnClick();
				}
				break;
			case "tryagain_x":
				if (!m_Close)
				{
					gymData.needRestartGame = false;
					CloseBtnClick();
				}
				break;
		}
	}

	protected override void CloseBtnClick()
	{
		m_Close = true;
		LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(delegate() {
			ClosePopup();
		});
	}

	protected override void ClosePopup()
	{
		popupClosedSignal.Dispatch(m_PopupKey);
		Destroy(gameObject);
	}
}
