/*
 * Plays a ground-touch effect at named foot bones. Each update checks every found bone's height
 * against GroundPosY. On the frame a bone reaches the ground from above, it either spawns a
 * short-lived particle instance or moves and replays its paired flower object. While the bone
 * stays down, a new instance spawns every 2 seconds. ProcessEffectOver waits until no paired
 * particle system is playing, then reports the finish and destroys the object.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;

public class DanceEffectPrefabFoot : DanceEffectPrefabBase
{
    public bool flowCharacter;
    public bool flowY;

    public string[] flowerBoneName;
    [SerializeField]
    private Transform[] flowerBone;

    [SerializeField]
    private float posY = 0.005f;
    [SerializeField]
    protected Transform[] flowerObject;

    [SerializeField]
    private Vector3 offSetPos;
    public bool isLoop;

    [Header("播放音效")]
    public string audioName = string.Empty;

    [SerializeField] 
    private float GroundPosY;

    [SerializeField]
    private string effectPrefab = string.Empty;

    private float[] recordLastFlowerPosY;
    private float[] forcePlayTime;

    [SerializeField] private bool needCreateEffect;
    protected override void Start()
    {
        base.Start();
        InitFollowerBone();

        recordLastFlowerPosY = new float[flowerBone.Length];
        forcePlayTime = new float[flowerBone.Length];
        for (int i = 0; i < recordLastFlowerPosY.Length; i++)
        {
            // Starting one unit above ground makes a bone that is already grounded on the first
            // update count as a landing.
            recordLastFlowerPosY[i] = GroundPosY + 1;
            forcePlayTime[i] = 0;
        }
    }

    protected override void ProcessEffectUpdate()
    {
        if (!flowCharacter)
        {
            return;
        }

        if (flowerBone == null || flowerBone.Length <= 0)
        {
            return;
        }
        int i = 0;
        foreach (Transform bone in flowerBone)
        {
            if (bone == null)
            {
                continue;
            }
            float nowPosY =  bone.position.y;

            if (nowPosY <= GroundPosY)
            {
                Vector3 pos = bone.transform.position;
                pos += offSetPos;
                // Landing test: with ground 0, a last height of 0.2 and a current height of -0.01,
                // this branch runs and the next repeat is held off for 2 seconds.
                if (recordLastFlowerPosY[i] > GroundPosY)
                {
                    forcePlayTime[i] = Time.time + 2.0f;
                    if (needCreateEffect)
                    {
                        PlayEffect(pos);
                    }
                    else
                    {
                        flowerObject[i].position = pos;
                        Vector3 mPosition = flowerObject[i].localPosition;
                        mPosition.y = posY;
                        flowerObject[i].localPosition = mPosition;
                        flowerObject[i].GetComponent<ParticleSystem>().Play(true);
                    }
                }
                else if (forcePlayTime[i] < Time.time)
                {
                    // A bone that stays grounded gets a new spawned instance every 2 seconds, even
                    // when needCreateEffect is off.
                    forcePlayTime[i] = Time.time + 2.0f;
                    PlayEffect(pos);
                }
            }

            // The height is recorded every frame, so lifting above GroundPosY re-arms the landing
            // test.
            recordLastFlowerPosY[i] = nowPosY;
            i++;
        }
    }

    void PlayEffect(Vector3 pPos)
    {
        // Each call spawns a fresh instance under this transform. The instance is turned -90
        // degrees about x, its local y is pinned to posY, and it is destroyed after 1 second.
        ParticleSystem mParticleSystem = TallenorLoad.Instantiate<ParticleSystem>(effectPrefab, transform, TallenorLoad.TransStayOption.Non);
        mParticleSystem.transform.position = pPos;
        mParticleSystem.transform.localEulerAngles = Vector3.left * 90;
        Vector3 mPosition = mParticleSystem.transform.localPosition;
        mPosition.y = posY;
        mParticleSystem.transform.localPosition = mPosition;
        mParticleSystem.Play(true);
        Destroy(mParticleSystem.gameObject, 1);
    }

    protected override void InitFollowerBone()
    {
        flowerBone = new Transform[flowerBoneName.Length];
        int i = 0;
        foreach (string boneName in flowerBoneName)
        {
            if (string.IsNullOrEmpty(boneName))
            {
                return;
            }
            flowerBone[i] = _flower.FindNode(boneName, true);
            i++;
        }

        return;
    }

    protected override void ProcessEffectOver()
    {
        // Null slots are skipped, and spawned PlayEffect instances are not checked. The method
        // returns early while any paired system plays, so the finish happens on a later call.
        for (int i = 0; i < flowerObject.Length; i++)
        {
            if (flowerObject[i] != null && flowerObject[i].GetComponent<ParticleSystem>().isPlaying)
            {
                return;
            }
        }
        startEffect = false;
        if (selfData != null)
        {
            // The finish event is raised only when selfData is set, but the object is destroyed
            // either way.
            effectFinishedEvent.Invoke(selfData);
        }
        Destroy(gameObject);
    }
}
