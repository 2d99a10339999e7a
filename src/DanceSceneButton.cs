using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A gym circle: its ring closes in over the showing time (animation speed 1 / showing time). A tap
/// in the last part of that time is perfect (50), an earlier tap is good (20); a circle not tapped
/// in time is a miss. Circles wait while the gym is paused.
/// </summary>
public class DanceSceneButton : GameView, IPointerDownHandler
{
    private const int PerfectScore = 50;
    private const int GoodScore = 20;
    private const float PerfectStart = 0.7f;

    [Inject]
    public GymData gymData { get; set; }

    [SerializeField]
    private Animator m_Animator;

    private float m_Speed = 1f;
    private float m_Progress;
    private bool m_Done;

    public void SetButtonPosition(Vector2 pos, bool isLocal)
    {
        if (isLocal)
        {
            transform.localPosition = pos;
        }
        else
        {
            transform.position = pos;
        }
    }

    public void SetAnimSpeed(float speed)
    {
        m_Speed = speed;
        if (m_Animator != null)
        {
            m_Animator.speed = speed;
        }
    }

    private void Update()
    {
        if (m_Done)
        {
            return;
        }
        bool paused = gymData.gameState == GYMGameState.Stop;
        if (m_Animator != null)
        {
            m_Animator.speed = paused ? 0f : m_Speed;
        }
        if (paused)
        {
            return;
        }
        m_Progress += Time.deltaTime * m_Speed;
        if (m_Progress >= 1f)
        {
            m_Done = true;
            gymData.gymMissSignal.Dispatch();
            Destroy(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_Done || gymData.gameState != GYMGameState.Start)
        {
            return;
        }
        m_Done = true;
        bool perfect = m_Progress >= PerfectStart;
        if (perfect)
        {
            gymData.gymClickPerfectSignal.Dispatch();
        }
        gymData.gymClickButtonSignal.Dispatch(perfect ? PerfectScore : GoodScore, transform.position);
        Destroy(gameObject);
    }
}
