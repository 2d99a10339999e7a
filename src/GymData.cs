using Game;
using strange.extensions.signal.impl;
using UnityEngine;

/// <summary>
/// State and design data of a gym visit, shared (bound by GymSceneModule) by the scene manager,
/// the four fitness mini-games, the circle buttons and the result views.
/// </summary>
public class GymData
{
    [Inject]
    public GameGLDData gameGLDData { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    public GymCharacterController m_CharacterControl;

    public GymFitnessSkillGLDData gymFitnessSkillGLDData;
    public GymFitnessSkillData gymFitnessSkillData;

    public GYMGameState gameState;
    public GYMGrade gymCrtGrade;

    /// <summary>
    /// Chance in percent that a circle comes as a double circle.
    /// </summary>
    public int DoubleButtonRatio;
    /// <summary>
    /// Set by the running mini-game while circles may appear.
    /// </summary>
    public bool isCanCreateGymBtn;
    public bool needRestartGame;
    /// <summary>
    /// True once the how-to-play tip has been seen (or is not needed).
    /// </summary>
    public bool skipTip;

    public int CombooNum;
    public int MaxCombooNum;
    public int PerfectNum;
    public int ScoreNum;
    public float goldScore;

    public Signal gymStartGameSignal = new Signal();
    public Signal gymStopGameSignal = new Signal();
    public Signal gymRestartGameSignal = new Signal();
    public Signal gymSkipGameSignal = new Signal();
    public Signal gymSelectGrade = new Signal();
    public Signal gymMissSignal = new Signal();
    public Signal gymClickPerfectSignal = new Signal();
    /// <summary>
    /// A circle was hit: its score (50 for a perfect hit) and where.
    /// </summary>
    public Signal<int, Vector3> gymClickButtonSignal = new Signal<int, Vector3>();
    /// <summary>
    /// Gold earned by a hit and where, for the coins that fly to the star bar.
    /// </summary>
    public Signal<float, Vector3> gymGenerateStarSignal = new Signal<float, Vector3>();

    /// <summary>
    /// Local area of the circle panel where circles are placed, and the least distance between a
    /// new circle and the one before.
    /// </summary>
    private static readonly Rect ButtonArea = new Rect(-380f, -220f, 760f, 440f);
    private const float MinButtonDistance = 160f;
    private Vector2 m_LastButtonPos = new Vector2(float.MaxValue, float.MaxValue);

    /// <summary>
    /// The design data of the player's level is there from the start, for whichever view starts first.
    /// </summary>
    [PostConstruct]
    public void PostConstruct()
    {
        InitGymData(recordStateModel.fitnessLevel);
    }

    /// <summary>
    /// Picks the design data of the player's fitness level and clears the round's counters.
    /// </summary>
    public void InitGymData(int fitnessLevel)
    {
        if (gymFitnessSkillGLDData == null)
        {
            gymFitnessSkillGLDData = GymFitnessSkillGLDData.Parse(gameGLDData.GYMSkillJsonData);
        }
        gymFitnessSkillData = gymFitnessSkillGLDData.GetLevel(fitnessLevel);
        CombooNum = 0;
        MaxCombooNum = 0;
        PerfectNum = 0;
        ScoreNum = 0;
        goldScore = 0f;
        isCanCreateGymBtn = false;
        needRestartGame = false;
    }

    /// <summary>
    /// Local position of a new single circle.
    /// </summary>
    public Vector2 getDanceOneButtonData()
    {
        m_LastButtonPos = RandomPos(m_LastButtonPos);
        return m_LastButtonPos;
    }

    /// <summary>
    /// Local positions of the two circles of a double circle, apart from each other.
    /// </summary>
    public Vector2[] getDanceTwoButtonData()
    {
        var first = RandomPos(m_LastButtonPos);
        var second = RandomPos(first);
        m_LastButtonPos = second;
        return new Vector2[] { first, second };
    }

    private Vector2 RandomPos(Vector2 awayFrom)
    {
        Vector2 pos = Vector2.zero;
        for (int i = 0; i < 10; i++)
        {
            pos = new Vector2(Random.Range(ButtonArea.xMin, ButtonArea.xMax), Random.Range(ButtonArea.yMin, ButtonArea.yMax));
            if (Vector2.Distance(pos, awayFrom) >= MinButtonDistance)
            {
                break;
            }
        }
        return pos;
    }
}
