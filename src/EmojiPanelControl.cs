/*
 * Drives a slide-up emoji picker and the emoji bubbles that answer it. A UI button click with key
 * "Emoji" toggles the panel, tweening it to local Y 80 to open and -200 to close, and Update
 * closes it after about 4.2 seconds without a pick. Start builds one button per image emoji and
 * text emoji; a pick dispatches the click signal and shows the emoji either above a teammate slot
 * or in a stacked in-panel feed, then requests an opponent reply. Replies run as one coroutine
 * that is restarted on each request and draw from a list chosen by the EmojiOpportunity value. The
 * in-panel feed holds at most three bubbles in emojiShowControlList and drops an entry when
 * EmojiCloseSignal reports its selfIndex.
 */
using ZenmeNia;
using Game;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class EmojiPanelControl : GameView
{


    [SerializeField]
    public Transform emojiParent;
    [SerializeField]
    public Transform textemojiParent;
    [SerializeField]
    public Transform mainPanel;
    public GameObject m_Tip;
    public GameObject m_EmojiTip;
    public Transform[] TeammatesEmojiTrans;
    public Transform[] OpponentEmojiTrans;
    public Transform m_EmojiParentInPanel;

    /// <summary>
    /// Slot in TeammatesEmojiTrans for the next on-head pick; it wraps to 0 after EmojiRoleMax - 1.
    /// </summary>
    private int EmojiRoleOrder;
    /// <summary>
    /// True from the moment the panel starts moving up until it is closed; ControlPanel uses it to
    /// toggle and Update uses it to run the idle countdown.
    /// </summary>
    public bool show;


    /// <summary>
    /// Set by the first emoji pick; after that the first-time tip m_EmojiTip is no longer shown
    /// when the panel opens.
    /// </summary>
    private bool hasEmojiTipShowed;
    /// <summary>
    /// Latched true when opening the panel hid m_Tip, so ResumeTip stops bringing it back.
    /// </summary>
    private bool tipNeedClose;


    [Inject]
    public EmojiData emojiData { get; set; }
    [Inject]
    public ControlEmojiPanelSignal controlPanelSignal { get; set; }
    [Inject]
    public ClickEmojiSingal clickEmojiSignal { get; set; }
    [Inject]
    public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }
    [Inject]
    public GameRecordStateModel recordModel { get; set; }
    [Inject]
    public RequestShowEmojiSingal showEmojiSignal { get; set; }

    [Inject]
    public ContestData contestData { get; set; }
    /// <summary>
    /// Wrap bound for the teammate and opponent slot rotation; it must not exceed the lengths of
    /// TeammatesEmojiTrans and OpponentEmojiTrans, or indexing goes out of range.
    /// </summary>
    [HideInInspector]
    public int EmojiRoleMax;
    [SerializeField]
    public ContestPlayDanceUIControl playDanceUIControl;
    /// <summary>
    /// Last emoji the player picked; the AfterPlayerShowEmoji reply reads its opponentDatas.
    /// </summary>
    private Emoji curTeammatesData;

    private EmojiShowControl lastTeamEmoji;
    [Inject]
    public EmojiCloseSignal closeSignal { get; set; }

    private Emoji emojiDataForOppenoent;

    /// <summary>
    /// Handle to the pending reply coroutine, kept so CreateOpponentEmojis can stop it before
    /// starting a new one.
    /// </summary>
    private Coroutine createEmojis;
    /// <summary>
    /// Last opponent bubble shown on the head; it is deleted before the next reply so only one sits
    /// there.
    /// </summary>
    private EmojiShowControl oldOpponentEmoji;
    /// <summary>
    /// Vertical gap, in local units, between stacked in-panel bubbles.
    /// </summary>
    private int spcing = 100;
    /// <summary>
    /// Seconds without a pick before Update closes the panel; tempTime counts up toward it.
    /// </summary>
    private float time = 4.2f;
    private float tempTime;

    protected override void AddListeners()
    {

        uiButtonClickSignal.AddListener(OnEmojiOpenButtonClick);
        showEmojiSignal.AddListener(CreateOpponentEmojis);

        closeSignal.AddListener(CheckEmojiAfterSelfDestroy);
        base.AddListeners();
    }
    /// <summary>
    /// Mirrors AddListeners so the signals stop calling into this view once it is torn down.
    /// </summary>
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        showEmojiSignal.RemoveListener(CreateOpponentEmojis);

        uiButtonClickSignal.RemoveListener(OnEmojiOpenButtonClick);
        closeSignal.RemoveListener(CheckEmojiAfterSelfDestroy);
    }
    /// <summary>
    /// All UI buttons share this signal; only the one keyed "Emoji" toggles the panel.
    /// </summary>
    private void OnEmojiOpenButtonClick(TallenorUINormalButton button)
    {
        if (button.ButtonKey == "Emoji")
        {
            ControlPanel();
        }

    }
    /// <summary>
    /// Closes the panel when it is open. When opening while the dance effect grid is shown, it
    /// first slides that grid down to -115 and raises this panel only after that tween completes,
    /// so the two panels move one after the other. The first-time tip appears after the raise only
    /// when ShowCompleteTimes equals 1 and no emoji has been picked yet.
    /// </summary>
    private void ControlPanel()
    {

        // The general tip is hidden the first time the panel is toggled, and tipNeedClose keeps
        // ResumeTip from showing it again.
        if (m_Tip.activeSelf)
        {
            m_Tip.SetActive(false);
            tipNeedClose = true;
        }


        if (!show)
        {
            if (playDanceUIControl.show)
            {
                playDanceUIControl.show = false;

                // Cancelling before each move stops a running tween on the same object, so a quick
                // second click does not leave two moves fighting.
                LeanTween.cancel(playDanceUIControl.effectUiGride.gameObject);
                LeanTween.moveLocalY(playDanceUIControl.effectUiGride.gameObject, -115, 0.2f).setOnComplete(() =>
                 {
                     LeanTween.cancel(mainPanel.gameObject);
                     show = true;
                     // Restarting the idle countdown here makes the 4.2 s auto-close count from
                     // the moment the panel opens.
                     tempTime = 0;
                     LeanTween.moveLocalY(mainPanel.gameObject, 80, 0.2f).setOnComplete(() =>
                     {
                         if (recordModel.ShowCompleteTimes == 1 && !hasEmojiTipShowed)
                         {
                             m_EmojiTip.SetActive(true);
                         }

                     });

                 }
                );
            }
            else
            {
                LeanTween.cancel(mainPanel.gameObject);
                show = true;
                // Same opening sequence as the delayed branch, run at once because no other panel
                // needs to move out first.
                tempTime = 0;
                LeanTween.moveLocalY(mainPanel.gameObject, 80, 0.2f).setOnComplete(() =>
                {
                    if (recordModel.ShowCompleteTimes == 1 && !hasEmojiTipShowed)
                    {
                        m_EmojiTip.SetActive(true);
                    }

                });
            }


        }
        else
        {
            ClosePanel();
        }
    }

    public void HideTip()
    {
        m_Tip.SetActive(false);
    }

    /// <summary>
    /// Brings m_Tip back after HideTip, unless opening the panel has already dismissed it.
    /// </summary>
    public void ResumeTip()
    {
        if (!tipNeedClose)
        {
            m_Tip.SetActive(true);
        }
    }


    /// <summary>
    /// Slides the panel to its hidden Y of -200, the same position Start sets, and hides the
    /// first-time tip when the slide ends. show goes false at once, so Update stops counting.
    /// </summary>
    public void ClosePanel()
    {
        LeanTween.cancel(mainPanel.gameObject);
        LeanTween.moveLocalY(mainPanel.gameObject, -200, 0.2f).setOnComplete(() => { m_EmojiTip.SetActive(false); });
        tempTime = 0;
        show = false;

    }
    protected override void Start()
    {
        base.Start();
        InitPanel();

        // Places the panel at the hidden position without a tween, so it starts closed.
        this.mainPanel.SetLocal_Y(-200);
    }
    /// <summary>
    /// Image emojis get button indexes from 1 and text emojis from 11; for example, the third text
    /// emoji gets 13. The two ranges stay apart only while there are at most 10 image emojis.
    /// </summary>
    private void InitPanel()
    {
        var Data = emojiData.Emoji;
        for (int i = 0; i < Data.Count; i++)
        {
            var button = EmojiButton.CreateButton(Data[i], emojiParent);
            button.m_ButtonIndex = i + 1;
            button.OnButtonClick = OnbuttonClick;

        }
        Data = emojiData.TextEmoji;
        for (int i = 0; i < Data.Count; i++)
        {
            var button = EmojiButton.CreateButton(Data[i], textemojiParent);
            button.m_ButtonIndex = i + 11;
            button.OnButtonClick = OnbuttonClick;

        }
    }

    /// <summary>
    /// Dispatches the pick and resets tempTime, so each pick keeps the panel open for another 4.2
    /// s. playEmojiCreateType chooses between an on-head bubble and an in-panel bubble; if it
    /// matches neither, only the signal is sent.
    /// </summary>
    private void OnbuttonClick(Emoji itemData)
    {
        clickEmojiSignal.Dispatch(itemData);
        tempTime = 0;

        Debug.LogError(contestData.playEmojiCreateType);
        if (contestData.playEmojiCreateType == EmojiCreateType.PlayerEmojiOnHead)
        {
            CreateEmojiForTeammates(itemData);
        }
        if (contestData.playEmojiCreateType == EmojiCreateType.PlayerEmojiInPanel)
        {
            CreateEmojiForTeammatesInPanel(itemData);
        }

        m_EmojiTip.SetActive(false);
        hasEmojiTipShowed = true;

    }

    /// <summary>
    /// Shows the pick above the current teammate slot and then advances the slot. For example, with
    /// EmojiRoleMax 3 the slots used are 0, 1, 2, 0, and so on.
    /// </summary>
    private void CreateEmojiForTeammates(Emoji itemData)
    {
        var k = EmojiRoleOrder;
        curTeammatesData = itemData;


        var parent = TeammatesEmojiTrans[k];
        var x = parent.GetComponentsInChildren<EmojiShowControl>();
        if (x != null)
        {
            // Any bubble still under this slot is removed first, so each teammate shows at most
            // one emoji.
            for (int i = 0; i < x.Length; i++)
            {
                x[i].DeleteEmoji();
            }
        }

        EmojiShowControl.CreateEmoji(itemData, parent, "Emoji/EmojiShow");
        // The reply is requested only after the player's bubble exists, because the reply branch
        // reads curTeammatesData set above.
        CreateOpponentEmojis(EmojiOpportunity.AfterPlayerShowEmoji);

        EmojiRoleOrder++;
        if (EmojiRoleOrder > EmojiRoleMax - 1)
        {
            EmojiRoleOrder = 0;
        }


    }
    /// <summary>
    /// Creates the bubble with the player's avatar and passes it to CheckEmojiPos to join the
    /// stack. Unlike the on-head path, it does not use or advance the slot rotation.
    /// </summary>
    private void CreateEmojiForTeammatesInPanel(Emoji itemData)
    {
        var k = EmojiRoleOrder;
        curTeammatesData = itemData;

        var newEmoji = EmojiShowControl.CreateEmoji(itemData, m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.playerAvatarTex);
        CheckEmojiPos(newEmoji);

        CreateOpponentEmojis(EmojiOpportunity.AfterPlayerShowEmoji);
    }
    /// <summary>
    /// Endless coroutine. Every 5.5 s it picks, with equal odds, the image or the text list and a
    /// random entry from it, then shows that entry above OpponentEmojiTrans[order], rotating order
    /// like the teammate slots. Both lists must be non-empty, and it runs until stopped or until
    /// this object is disabled.
    /// </summary>
    public IEnumerator CreateEmojiForOpponents()
    {
        int order = 0;
        while (true)
        {
            int TextOrImage = Random.Range(0, 2);
            if (TextOrImage == 0)
            {
                emojiDataForOppenoent = emojiData.Emoji[Random.Range(0, emojiData.Emoji.Count)];
            }
            else
            {
                emojiDataForOppenoent = emojiData.TextEmoji[Random.Range(0, emojiData.TextEmoji.Count)];
            }
            EmojiShowControl.CreateEmoji(emojiDataForOppenoent, OpponentEmojiTrans[order], "Emoji/BattlerEmojiShow");

            order++;
            if (order > EmojiRoleMax - 1)
            {
                order = 0;
            }
            yield return new WaitForSeconds(5.5f);
        }

    }

    /// <summary>
    /// Keeps at most one reply pending. A delayed reply (1 s for OnEffect, 0.5 s for
    /// AfterPlayerShowEmoji) is dropped if another request arrives before its wait ends.
    /// </summary>
    private void CreateOpponentEmojis(EmojiOpportunity opportunity)
    {
        if (createEmojis != null)
        {
            StopCoroutine(createEmojis);
        }
        createEmojis = StartCoroutine(CreateEmojis(opportunity));
    }
    /// <summary>
    /// Maps each opportunity to a source list: Fountain uses OpponetfountEmojis, OnEffect uses
    /// AfterEffectEmojis, AfterEachDanceMove uses AfterEachDanceEmojis, AfterDance uses
    /// AfterEachRoundEmojis, FinalLose uses LoseGameEmojis, FinalWin uses WinGameEmojis, and
    /// AfterPlayerShowEmoji uses the pick's opponentDatas. In on-head mode the bubble replaces
    /// oldOpponentEmoji at OpponentEmojiTrans[0]. In panel mode it goes into NewEmoji for stacking.
    /// The chosen list must be non-empty.
    /// </summary>
    private IEnumerator CreateEmojis(EmojiOpportunity opportunity)
    {
        EmojiShowControl NewEmoji = null;

        if (opportunity == EmojiOpportunity.Fountain)
        {
            // Only the on-head bubble is tracked in oldOpponentEmoji, so this removes nothing from
            // the in-panel stack.
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                {
                    oldOpponentEmoji = EmojiShowControl.CreateEmoji(emojiData.OpponetfountEmojis[Random.Range(0, emojiData.OpponetfountEmojis.Count)], OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                }
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                {
                    NewEmoji = EmojiShowControl.CreateEmoji(emojiData.OpponetfountEmojis[Random.Range(0, emojiData.OpponetfountEmojis.Count)], m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                }
            }

        }
        else if (opportunity == EmojiOpportunity.OnEffect)
        {
            yield return new WaitForSeconds(1f);
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                {
                    oldOpponentEmoji = EmojiShowControl.CreateEmoji(emojiData.AfterEffectEmojis[Random.Range(0, emojiData.AfterEffectEmojis.Count)], OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                }
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                {
                    NewEmoji = EmojiShowControl.CreateEmoji(emojiData.AfterEffectEmojis[Random.Range(0, emojiData.AfterEffectEmojis.Count)], m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                }
            }
        }
        else if (opportunity == EmojiOpportunity.AfterEachDanceMove)
        {
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                {
                    oldOpponentEmoji = EmojiShowControl.CreateEmoji(emojiData.AfterEachDanceEmojis[Random.Range(0, emojiData.AfterEachDanceEmojis.Count)], OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                }
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                {
                    NewEmoji = EmojiShowControl.CreateEmoji(emojiData.AfterEachDanceEmojis[Random.Range(0, emojiData.AfterEachDanceEmojis.Count)], m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                }
            }
        }
        else if (opportunity == EmojiOpportunity.AfterDance)
        {
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                {
                    oldOpponentEmoji = EmojiShowControl.CreateEmoji(emojiData.AfterEachRoundEmojis[Random.Range(0, emojiData.AfterEachRoundEmojis.Count)], OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                }
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                {
                    NewEmoji = EmojiShowControl.CreateEmoji(emojiData.AfterEachRoundEmojis[Random.Range(0, emojiData.AfterEachRoundEmojis.Count)], m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                }
            }
        }
        else if (opportunity == EmojiOpportunity.FinalLose)
        {
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                {
                    oldOpponentEmoji = EmojiShowControl.CreateEmoji(emojiData.LoseGameEmojis[Random.Range(0, emojiData.LoseGameEmojis.Count)], OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                }
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                {
                    NewEmoji = EmojiShowControl.CreateEmoji(emojiData.LoseGameEmojis[Random.Range(0, emojiData.LoseGameEmojis.Count)], m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                }
            }
        }
        else if (opportunity == EmojiOpportunity.FinalWin)
        {
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                {
                    oldOpponentEmoji = EmojiShowControl.CreateEmoji(emojiData.WinGameEmojis[Random.Range(0, emojiData.WinGameEmojis.Count)], OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                }
                if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                {
                    NewEmoji = EmojiShowControl.CreateEmoji(emojiData.WinGameEmojis[Random.Range(0, emojiData.WinGameEmojis.Count)], m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                }
            }
        }
        else if (opportunity == EmojiOpportunity.AfterPlayerShowEmoji)
        {
            yield return new WaitForSeconds(0.5f);
            if (oldOpponentEmoji != null)
            {
                oldOpponentEmoji.DeleteEmoji();
            }

            int r = Random.Range(0, 0);
            if (r == 0)
            {
                // Gives no reply when the picked emoji defines no opponentDatas; NewEmoji then
                // stays null.
                if (curTeammatesData.opponentDatas != null && curTeammatesData.opponentDatas.Count > 0)
                {
                    var d = curTeammatesData.opponentDatas[Random.Range(0, curTeammatesData.opponentDatas.Count)];
                    if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiOnHead)
                    {
                        oldOpponentEmoji = EmojiShowControl.CreateEmoji(d, OpponentEmojiTrans[0], "Emoji/BattlerEmojiShow");
                    }
                    if (contestData.battlerEmojiCreateType == EmojiCreateType.BattlerEmojiInPanel)
                    {
                        NewEmoji = EmojiShowControl.CreateEmoji(d, m_EmojiParentInPanel, "Emoji/EmojiShowForPanel", contestData.battlerAvatarTex);
                    }
                }
            }

        }
        // NewEmoji is null in on-head mode, in an unmatched branch, or when CreateEmoji got null
        // data, and CheckEmojiPos then returns without changing the stack.
        CheckEmojiPos(NewEmoji);

    }
    /// <summary>
    /// Counts only while the panel is open. When tempTime reaches time, it slides the panel down
    /// like ClosePanel but leaves m_EmojiTip as it is.
    /// </summary>
    void Update()
    {
        if (show)
        {
            if (tempTime < time)
            {
                tempTime += Time.deltaTime;
            }
            else
            {
                LeanTween.cancel(mainPanel.gameObject);
                LeanTween.moveLocalY(mainPanel.gameObject, -200, 0.2f);

                show = false;
            }

        }
    }

    /// <summary>
    /// In-panel bubbles currently on screen, oldest first; index 0 sits highest.
    /// </summary>
    List<EmojiShowControl> emojiShowControlList = new List<EmojiShowControl>();

    /// <summary>
    /// Counter stamped into each stacked bubble's selfIndex, so the close signal can find the
    /// matching entry.
    /// </summary>
    int emojiIndex;

    /// <summary>
    /// The new bubble goes to Y 0, and each older entry i moves to (Count - i) * spcing. With two
    /// entries already, they move to 200 and 100. With three, the oldest fades and rises to 300 as
    /// it leaves the list, the other two move to 200 and 100, and the list stays at three.
    /// emojiIndex advances only for bubbles that get past the null checks.
    /// </summary>
    private void CheckEmojiPos(EmojiShowControl NewEmoji)
    {
        if (emojiShowControlList == null)
        {
            return;
        }
        if (NewEmoji == null)
        {
            return;
        }
        if (emojiShowControlList.Count < 3)
        {
            if (emojiShowControlList.Count != 0)
            {
                for (int i = 0; i < emojiShowControlList.Count; i++)
                {
                    LeanTween.moveLocalY(emojiShowControlList[i].gameObject, (emojiShowControlList.Count - i) * spcing, 0.2f);

                }
            }

            NewEmoji.transform.localPosition = Vector3.zero;
            NewEmoji.selfIndex = emojiIndex;
            emojiShowControlList.Add(NewEmoji);

        }
        else
        {


            // CloseEmojiInPanel ignores repeat calls, so an entry whose own timer has already
            // started closing is not closed twice.
            emojiShowControlList[0].CloseEmojiInPanel();
            LeanTween.moveLocalY(emojiShowControlList[0].gameObject, emojiShowControlList.Count * spcing, 0.2f);
            emojiShowControlList.RemoveAt(0);
            if (emojiShowControlList.Count != 0)
            {
                for (int i = 0; i < emojiShowControlList.Count; i++)
                {
                    LeanTween.moveLocalY(emojiShowControlList[i].gameObject, (emojiShowControlList.Count - i) * spcing, 0.2f);

                }
            }


            NewEmoji.transform.localPosition = Vector3.zero;
            NewEmoji.selfIndex = emojiIndex;
            emojiShowControlList.Add(NewEmoji);






        }
        emojiIndex++;
    }
    /// <summary>
    /// Removes the first entry stamped with this selfIndex. If CheckEmojiPos already evicted that
    /// bubble, nothing matches and the list is left unchanged. The remaining entries keep their
    /// positions.
    /// </summary>
    private void CheckEmojiAfterSelfDestroy(int selfIndex)
    {
        for (int i = 0; i < emojiShowControlList.Count; i++)
        {
            if (emojiShowControlList[i].selfIndex == selfIndex)
            {
                emojiShowControlList.RemoveAt(i);
                break;
            }
        }
    }


}
