/*
 * Animates a group of coin objects flying into a target transform and splits a coin total among
 * them. InitUi stores the target and the total, then starts the coroutine. Each coin scales up and
 * moves to the target's position, destroying itself on arrival, with 0.1 seconds between launches.
 * The target pulses from half a second on. The pulse continues until 0.6 seconds after the last
 * launch, when the pulse is cancelled, the target's scale is restored and this view is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardCoinView : GameView
{

    [SerializeField]
    GameObject[] Allcoins;

    Transform moveTarget;
    int CoinNum;
    int coinRemainNum;
    Queue coinNumQueue;


    public void InitUi(Transform target, int coinNum)
    {

        moveTarget = target;
        CoinNum = coinNum;
        coinRemainNum = coinNum;
        StartCoroutine(moveToTarget());
    }

    

    IEnumerator moveToTarget()
    {
        // With no target the coroutine ends at once and this view is not destroyed.
        if (moveTarget == null)
        {
            yield break;
        }
        int coinCount = Allcoins.Length;
        int randomNum = 0;

        if (coinNumQueue == null)
        {
            coinNumQueue = new Queue();
        }
        // A 0.5 second value tween delays the target's ping-pong pulse until about the time the
        // first coin arrives.
        LeanTween.value(gameObject, 0, 1, 0.5f).setOnComplete(
            () =>
        {
            LeanTween.scale(moveTarget.gameObject, Vector3.one * 1.1f, 0.1f).setLoopPingPong();
        });
        for (int i = 0; i < coinCount; i++)
        {
            GameObject coinItem = Allcoins[i];
            if (coinItem != null)
            {
                // Each coin except the last takes a random 5 up to but excluding CoinNum /
                // coinCount, and the last takes the rest; e.g. 100 coins over 4 objects gives the
                // first three 5 to 24 each.
                if (i != coinCount - 1)
                {
                    randomNum = Random.Range(5, CoinNum / coinCount);
                    coinRemainNum -= randomNum;
                }
                else
                {
                    randomNum = coinRemainNum;
                }
                coinNumQueue.Enqueue(randomNum);
                LeanTween.scale(coinItem, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine);
                LeanTween.move(coinItem, moveTarget.position, 0.5f).
                                           setEase(LeanTweenType.easeInSine).
                                           setDestroyOnComplete(true).setOnComplete(
                                () =>
                    {

                    });
                yield return new WaitForSeconds(0.1f);

            }
        }
        yield return new WaitForSeconds(0.6f);
        // The looping pulse is stopped before the scale is tweened back to one.
        LeanTween.cancel(moveTarget.gameObject);
        LeanTween.scale(moveTarget.gameObject, Vector3.one, 0.1f);
        Destroy(gameObject);

        yield break;
    }
}
