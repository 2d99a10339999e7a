/*
 * Gates platform social sign-in behind an age gate and passes leaderboard and achievement calls
 * through to the injected social service. The chosen age is stored in the record state model. If
 * an age is stored, ShowAgeGatePopup authenticates right away; otherwise it opens the age gate
 * popup once and authenticates when the popup closes. Authentication starts only when the stored
 * age is above 12. Leaderboard and achievement names are turned into ids through config models
 * before reporting.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;

public class TallenorGcGpgsService : GameView
{
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public IModalityManager modalityManager { get; set; }

    [Inject]
    public ISocialService socialService { get; set; }

    [Inject]
    public NetworkCheck networkCheck { get; set; }

    [Inject]
    public LeaderboardConfigModel leaderboardConfigModel { get; set; }

    [Inject]
    public RequestShowLeaderboardSignal showLeaderboardSignal { get; set; }

    [Inject]
    public AchievementsConfigModel achieveConfigModel { get; set; }

    [Inject]
    public RequestShowAchievementsSignal showAchievementsSignal { get; set; }

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    private const string ageGatePopupPath = "GameAgeGatePopup";
    private const string ageGateAgeKey = "GameAgeGateAgeKey";
    private bool processingAgeGate = false;
    private IModalHandle ageGateModalHandle;

    private static TallenorGcGpgsService instance = null;
    /// <summary>
    /// Created lazily on first access, on a new GameObject kept across scene loads. OnDestroy
    /// clears it, so the next access creates another.
    /// </summary>
    public static TallenorGcGpgsService Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject pGameObject = new GameObject("TallenorGcGpgsService");
                instance = pGameObject.AddComponent<TallenorGcGpgsService>();
                DontDestroyOnLoad(pGameObject);
            }
            return instance;
        }
    }

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        instance = null;
    }

    public void ShowAgeGatePopup()
    {
        if (AgeGateAgeSelected)
        {
            AuthenticateGcGpgs();
        }
        else
        {
            // Stops a second popup from opening while one is already in progress.
            if (processingAgeGate)
                return;

            TallenorFlurry.LogEvent("Age_Gate_Impression");
            // Use this condition for first time flow to save relevant events for the first time flow report 
            if(!gameGlobalData.FirstTimeFlowFinished)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_1_Age_Gate_Impression");
                GameFlurry.DeltaDNA_TutorialStepCompleted("Age_gate_open", 1);
            }

            processingAgeGate = true;
            ageGateModalHandle = modalityManager.Add(new AppModalHandle(ageGatePopupPath, IModalMaskType.NonMasked), true, false);
            ageGateModalHandle.CloseCompleteEvent += OnAgeGatePopupClose;
        }
    }

    /// <summary>
    /// Runs whether or not an age was picked. Without a stored age, IsGcGpgsAllowed fails and
    /// nothing starts.
    /// </summary>
    private void OnAgeGatePopupClose(IModalHandle pHandle)
    {
        AuthenticateGcGpgs();
        processingAgeGate = false;
        // The handler removes itself, so a later popup attaches a fresh one.
        ageGateModalHandle.CloseCompleteEvent -= OnAgeGatePopupClose;
    }

    public void SetAgeGateAge(int pAge, bool needAddFlurry = true)
    {
        // The analytics split puts 13 in the "13 or less" event, while IsGcGpgsAllowed accepts 13
        // and above.
        if (pAge > 13)
        {
            TallenorFlurry.LogEvent("Age_more_than_13");
        }
        else
        {
            TallenorFlurry.LogEvent("Age_less_than_or_equal_13");
        }
        if (!gameGlobalData.FirstTimeFlowFinished && needAddFlurry)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_2_Age_Selected");
        }
        // Storing the key is what makes AgeGateAgeSelected true from now on.
        recordStateModel.SetData(ageGateAgeKey, pAge);
    }

    public bool AgeGateAgeSelected
    {
        get
        {
            return recordStateModel.HasKey(ageGateAgeKey);
        }
    }

    public bool IsGcGpgsAllowed
    {
        get
        {
            // No stored age reads as -1, so sign-in is refused. For example, 13 passes and 12 does
            // not.
            int age = recordStateModel.HasKey(ageGateAgeKey) ? recordStateModel.GetInt(ageGateAgeKey) : -1;
            return age > 12;
        }
    }

    public void AuthenticateGcGpgs()
    {
        if (!IsGcGpgsAllowed)
        {
            return;
        }
        UnityEngine.Debug.LogError("Initialize social service");
        // The handler is added on every call that passes the age check.
        socialService.onAuthenticateEvent += onAuthenticateEvent;
        UnityEngine.Debug.LogError("SocialService.Init");
        socialService.Init();
    }

    private void onAuthenticateEvent(bool success)
    {
        UnityEngine.Debug.LogError("onAuthenticateEvent " + success);
    }
    public bool IsGcGpgsReady
    {
        get
        {
            var isAuth =  socialService.IsAuthenticated;
            return isAuth;
        }
    }

    public void ShowLeaderboard()
    {
        socialService.ShowLeaderboard();
    }

    public void ShowAchievements()
    {
        socialService.ShowAchievements();
    }

    public void SetLeaderboardScoreByName(string pLeaderboardName, int pScore)
    {
        // The name-based variants only resolve the id through their config model and then delegate
        // to the id-based methods.
        string leaderboardId = leaderboardConfigModel.GetLeaderboardId(pLeaderboardName);
        SetLeaderboardScoreById(leaderboardId, pScore);
    }

    public void SetLeaderboardScoreById(string pLeaderboardId, int pScore)
    {
        socialService.SetPlayerScore(pLeaderboardId, pScore);
    }

    /// <summary>
    /// Progress defaults to 100 when no value is given.
    /// </summary>
    public void SetAchievementProgressByName(string pAchievemenName, int pProgress = 100)
    {
        string achievementId = achieveConfigModel.GetAchievementId(pAchievemenName);
        SetAchievementProgressById(achievementId, pProgress);
    }

    public void SetAchievementProgressById(string pAchievemenId, int pProgress)
    {
        socialService.ReportProgress(pAchievemenId, pProgress);
    }
}
