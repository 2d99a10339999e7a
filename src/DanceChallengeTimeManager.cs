/*
 * Shows a countdown button until the dance challenge time stored in the record model, then asks
 * the map scene manager to try showing the challenge popup. Start hides the button and starts a
 * once-per-second coroutine only if time remains, and a click always asks for the "coming soon"
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using ZenmeNia;
using Game;

public class DanceChallengeTimeManager : TallenorUINormalButton
{
    [SerializeField]
    private GameMapSceneManager mapSceneManager;
    public GameObject uiBtn;
    public Text timeText;

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    Coroutine waitShowUiCoroutine;

    protected override void Start()
    {
        base.Start();
        uiBtn.SetActive(false);
        ShowDanceChallengeTime();
    }

    /// <summary>
    /// Recomputed from the current clock on every read, so it turns negative once the stored time
    /// has passed.
    /// </summary>
    TimeSpan timeRemaining
    {
        get { return recordStateModel.DanceChallengeTime - DateTime.Now; }
    }

    protected override void OnClick()
    {
        mapSceneManager.ShowDanceChallengeComeSoonPopup(false);
    }

    public void ShowDanceChallengeTime()
    {
        // The handle is never cleared, so the countdown runs at most once per component; at
        // exactly zero the coroutine still starts, skips the loop and tries the popup at once.
        if (timeRemaining.TotalSeconds >= 0 && waitShowUiCoroutine == null)
        {
            waitShowUiCoroutine = StartCoroutine(WaitShowUiProgress());
        }
    }

    IEnumerator WaitShowUiProgress()
    {
        while (timeRemaining.TotalSeconds > 0)
        {
            uiBtn.SetActive(true);
            // For 1 h 5 min 9 s remaining this reads "01:05:09".
            timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
            yield return new WaitForSeconds(1);
        }
        yield return new WaitForEndOfFrame();
        mapSceneManager.TryToShowDanceChallengePopup();
        uiBtn.SetActive(false);
    }
}
