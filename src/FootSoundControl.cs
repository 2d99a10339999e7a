/*
 * Plays a landing sound whose size depends on the highest point reached since the last landing.
 * The armed flag and the sound level are shared by every tracked transform.
 */
using UnityEngine;
using ZenmeNia;

public class FootSoundControl : ContestEffect
{
    [SerializeField]
    private float GroundPosY;
    private float[] recordLastFlowerPosY;

    private bool canPlaySound;
    private int curSoundLevel;

    string[] soundName = new string[] { "contest_17_small_jump", "contest_16_medium_jump", "contest_15_big_jump" };
    /// <summary>
    /// Height thresholds for the three sounds: rising above 0.5 picks the medium jump and above 1.5
    /// the big jump; anything else plays the small jump.
    /// </summary>
    private float[] jumpHighLevel = new float[] { 0.05f, 0.5f, 1.5f };
    protected override void Start()
    {
        recordLastFlowerPosY = new float[flowerObject.Length];
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        int index = 0;
        foreach (Transform tran in flowerObject)
        {
            float curY = tran.position.y;

            // After the sound plays, the state is disarmed and reset to the small level until the
            // next jump.
            if (canPlaySound && curY <= GroundPosY)
            {
                string path = string.Format("sound_effect/{0}", soundName[curSoundLevel]);
                TallenorAudio.PlaySound(path, false);
                canPlaySound = false;
                curSoundLevel = 0;
            }

            recordLastFlowerPosY[index] = curY;
            // For example, a height of 0.7 gives SoundLevel 2, minus 1 is 1, so the medium jump is
            // chosen. A height of 2.0 gives 3, so the big jump. Only a higher level replaces the
            // current one.
            int tempSoundLevel = SoundLevel(curY, ref canPlaySound) - 1;
            if (curSoundLevel < tempSoundLevel)
            {
                curSoundLevel = tempSoundLevel;
            }
            index++;
        }
    }

    /// <summary>
    /// Returns how many thresholds curHigh reaches, from 0 to 3. Any height above 0.05 also arms
    /// the landing sound.
    /// </summary>
    private int SoundLevel(float curHigh, ref bool canPlaySound)
    {
        if (curHigh > jumpHighLevel[0])
        {
            canPlaySound = true;
        }

        for (int i = 0; i < jumpHighLevel.Length; i++)
        {
            if (curHigh < jumpHighLevel[i])
            {
                return i;
            }
        }

        return jumpHighLevel.Length;
    }
}
