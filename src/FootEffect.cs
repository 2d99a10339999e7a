/*
 * Plays the particle system on each tracked transform when that transform drops from above
 * GroundPosY to at or below it. All child particle systems are stopped at start, so particles
 * appear only on these landings.
 */
using UnityEngine;

public class FootEffect : ContestEffect
{
    [SerializeField]
    private float GroundPosY;
    private float[] recordLastFlowerPosY;
    protected override void Start()
    {
        base.Start();

        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
        if(particleSystems != null)
        {
            foreach (ParticleSystem ps in particleSystems)
            {
                ps.Stop();
            }
        }

        // Holds each transform's height from the previous frame, in the same order as
        // flowerObject.
        recordLastFlowerPosY = new float[flowerObject.Length];
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        int index = 0;
        foreach (Transform tran in flowerObject)
        {
            float curY = tran.position.y;

            // Fires only on the frame of the crossing, not on every frame spent below the ground
            // line.
            if (recordLastFlowerPosY[index] > GroundPosY && curY <= GroundPosY)
            {
                tran.GetComponent<ParticleSystem>().Play();
            }

            recordLastFlowerPosY[index] = curY;
            index++;
        }
    }
}
