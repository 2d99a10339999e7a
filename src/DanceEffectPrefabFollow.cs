/*
 * Keeps flower effect objects on named character bones. Bones are found by name on _flower in
 * Start. Then each update moves the matching flower object to its bone plus offSetPos, keeping a
 * fixed local height unless flowY is set. Trails are disabled in Awake, then cleared and enabled
 * once in Start.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;

/// <summary>
/// 特效跟随移动撒花预制
/// </summary>
public class DanceEffectPrefabFollow : DanceEffectPrefabBase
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

    private TrailRenderer[] renderers;
    private bool mTrailRendererPlayed;//只播放一次
    
    protected override void Awake()
    {
        base.Awake();

        renderers = gameObject.GetComponentsInChildren<TrailRenderer>();
        foreach (TrailRenderer mRenderer in renderers)
        {
            mRenderer.enabled = false;
        }
    }

    protected override void Start()
    {
        base.Start();
        if (!string.IsNullOrEmpty(audioName))
        {
            TallenorAudio.PlayOnTarget(gameObject, audioName, isLoop);
        }
        InitFollowerBone();

        if (!mTrailRendererPlayed)
        {
            mTrailRendererPlayed = true;
            foreach (TrailRenderer mRenderer in renderers)
            {
                // Clearing removes any trail points recorded before enabling.
                mRenderer.Clear();
                mRenderer.enabled = true;
            }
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

        // i counts only non-null bones, so the i-th flower object pairs with the i-th bone that
        // was found. flowerObject needs at least that many entries.
        int i = 0;
        foreach (Transform bone in flowerBone)
        {
            if (bone == null)
            {
                continue;
            }
            Vector3 pos = bone.transform.position;
            pos += offSetPos;

            flowerObject[i].position = pos;

            // With flowY off only x and z follow the bone; local y is pinned to posY (default
            // 0.005).
            if (!flowY)
            {
                Vector3 mPosition = flowerObject[i].localPosition;
                mPosition.y = posY;
                flowerObject[i].localPosition = mPosition;
            }
            i++;
        }
    }
    protected override void InitFollowerBone()
    {
        // Lookup stops at the first empty name, leaving the later slots null; the update skips
        // them.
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
}
