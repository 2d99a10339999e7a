using System.Collections;
using TabTale;
using UnityEngine;

/// <summary>
/// Base of the fitness mini-games (rope, bike, hula hoop, weights). It counts the circles missed
/// while the game runs; the third miss makes the game show its failure (willShowFail).
/// </summary>
public class GYMBaseGame : GameView
{
    private const int MaxMissCount = 3;

    [Inject]
    public GymData gymData { get; set; }

    [HideInInspector]
    public Animator charaterAnimator;

    /// <summary>
    /// Animator of the fitness equipment.
    /// </summary>
    [SerializeField]
    protected Animator itemAnimator;

    protected GYMType type;
    protected bool isGaming;
    protected int missCount;
    protected bool willShowFail;

    protected override void OnRegister()
    {
        base.OnRegister();
        gymData.gymMissSignal.AddListener(OnMissHandler);
    }

    protected override void OnUnRegister()
    {
        gymData.gymMissSignal.RemoveListener(OnMissHandler);
        base.OnUnRegister();
    }

    public virtual void LaunchGame()
    {
        missCount = 0;
        willShowFail = false;
    }

    public virtual void TerminateGame()
    {
        isGaming = false;
    }

    /// <summary>
    /// Waits until the how-to-play tip has been closed (or was not needed).
    /// </summary>
    protected IEnumerator WaitForTip()
    {
        while (!gymData.skipTip)
        {
            yield return null;
        }
    }

    private void OnMissHandler()
    {
        if (!isGaming)
        {
            return;
        }
        missCount++;
        if (missCount >= MaxMissCount)
        {
            willShowFail = true;
        }
    }
}
