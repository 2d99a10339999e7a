/*
 * Plays a winner's looping celebration by keeping a role's animation and a prize animation in
 * step. Both switch together among standby, pose and winning, and the next state is picked at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using ZenmeNia;

public class WinnerAnimControl : GameView
{
    TallenorRoleEntity role;
    Animation prizeAnim;
    List<CCAnimationData> roleAnimList;
    List<string> prizeAnimList;

    [Inject]
    public ContestData contestData { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // The two lists are matched by index, so entry i of the role clips pairs with entry i of
        // the prize names; the order must stay in step.
        roleAnimList = new List<CCAnimationData>() { contestData.ContestStandBy, contestData.ContestPose, contestData.ContestWinnig };
        prizeAnimList = new List<string>() { "standby", "pose", "winning" };
    }

    public void InitData(TallenorRoleEntity target, Animation prize)
    {
        role = target;
        prizeAnim = prize;
        // Nothing runs until this is called, and both the role and the prize must be set before
        // the coroutine starts.
        StartCoroutine(switchAnim());
    }

    System.Collections.IEnumerator switchAnim()
    {
        int animIndex = 0;
        while (true)
        {
            role.Animation.Play(roleAnimList[animIndex]);
            prizeAnim.Play(prizeAnimList[animIndex]);
            float time = 0f;
            // Standby holds a random 2, 3 or 4 s, because integer `Random.Range` excludes its
            // maximum; the other states last their clip length. Both get one extra second.
            if (animIndex == 0) { time = Random.Range(2, 5); }
            else { time = role.Animation.GetAnimatinClipLength(roleAnimList[animIndex]); }
            yield return new WaitForSeconds(time + 1);
            // The next state is picked from 0–2 at random, so the same state can repeat.
            animIndex = Random.Range(0, 3);
        }
    }
}
