/*
 * Drives the photo-shoot camera: it starts at preset pose 0, drifts along a slow looping path, and
 * every frame eases its rotation toward a bone on the current character. MoveIn switches the
 * followed bone, stops the drift, and tweens the camera to the preset position for that index. It
 * then restarts the drift with a step size chosen by the index. The character and bone are fetched
 * lazily from the injected role control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;

/// <summary>
/// 拍照摄像机控制器
/// </summary>
public class CoverShootCameraControl : TabTale.GameView
{
    [SerializeField]
    private Vector3[] m_CameraPos;

    [SerializeField]
    private Vector3[] m_CameraAngel;

    [SerializeField]
    private Transform photoBG;

    /// <summary>
    /// Handle to the looping drift; MoveIn stops it before a new move starts.
    /// </summary>
    private Coroutine m_MoveCoroutine;

    private Coroutine m_MoveInCoroutine;

    ZenmeNia.TallenorRoleEntity mainCharacter;

	[Inject] public ZenmeNia.TallenorRoleControl roleControl { get; set; }

    GameObject neck;

    /// <summary>
    /// Drift step size: each leg shifts an axis by 0.5 × movescale, for example 0.25 units at the
    /// default of 0.5.
    /// </summary>
    [SerializeField]
    float movescale = 0.5f;

    protected override void Start()
    {
        base.Start();
        setPos(0);

        m_MoveCoroutine = StartCoroutine(showCameraAni());
    }

    void Update()
    {
        if (mainCharacter == null)
        {
			mainCharacter = roleControl.CurRole;
            neck = mainCharacter.transform.FindNode("Bone_bottom_005(mirrored)001", true).gameObject;
        }

        //如果没有目标骨骼就返回
        if (neck == null)
        {
            return;
        }

        Vector3 relativePos = transform.position ;
        relativePos = neck.transform.position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);

        Quaternion current = transform.rotation;
        // Lerp toward the current rotation at 0.95 keeps 95% of it, so each frame turns the camera
        // only 5% of the way to the bone and the follow stays smooth.
        Quaternion qq = Quaternion.Lerp(rotation, current, 0.95f);

        transform.rotation = qq;
    }

    /// <summary>
    /// One cycle is six 5-second legs. On each axis the offsets cancel out (x moves +1, −1, −1, +1,
    /// +1, −1 steps), so the camera ends a 30-second loop near where it started. Each target is
    /// taken from the position at the moment its leg begins.
    /// </summary>
    IEnumerator showCameraAni()
    {
        while (true)
        {
            LeanTween.moveX(gameObject, transform.position.x + 0.5f * movescale, 5f);
            LeanTween.moveZ(gameObject, transform.position.z + 0.5f * movescale, 5f);
            yield return new WaitForSeconds(5f);
            LeanTween.moveX(gameObject, transform.position.x - 0.5f * movescale, 5f);
            LeanTween.moveY(gameObject, transform.position.y + 0.5f * movescale, 5f);
            LeanTween.moveZ(gameObject, transform.position.z - 0.5f * movescale, 5f);
            yield return new WaitForSeconds(5f);
            LeanTween.moveX(gameObject, transform.position.x - 0.5f * movescale, 5f);
            LeanTween.moveY(gameObject, transform.position.y - 0.5f * movescale, 5f);
            LeanTween.moveZ(gameObject, transform.position.z - 0.5f * movescale, 5f);
            yield return new WaitForSeconds(5f);
            LeanTween.moveX(gameObject, transform.position.x + 0.5f * movescale, 5f);
            LeanTween.moveY(gameObject, transform.position.y - 0.5f * movescale, 5f);
            LeanTween.moveZ(gameObject, transform.position.z + 0.5f * movescale, 5f);
            yield return new WaitForSeconds(5f);
            LeanTween.moveX(gameObject, transform.position.x + 0.5f * movescale, 5f);
            LeanTween.moveY(gameObject, transform.position.y + 0.5f * movescale, 5f);
            LeanTween.moveZ(gameObject, transform.position.z + 0.5f * movescale, 5f);
            yield return new WaitForSeconds(5f);
            LeanTween.moveX(gameObject, transform.position.x - 0.5f * movescale, 5f);
            LeanTween.moveZ(gameObject, transform.position.z - 0.5f * movescale, 5f);
            yield return new WaitForSeconds(5f);
        }
    }

    public void MoveIn(int index)
    {
        if (m_MoveCoroutine != null)
        {
            StopCoroutine(m_MoveCoroutine);
            m_MoveCoroutine = null;
        }
        if (m_MoveInCoroutine != null)
        {
            StopCoroutine(m_MoveInCoroutine);
            m_MoveInCoroutine = null;
        }

        SetFlowBone(index);

        m_MoveInCoroutine = StartCoroutine(MoveInAction(index));
    }

    /// <summary>
    /// Snaps to a preset pose. It is called only for pose 0 at Start, which is the only place the
    /// angle array is read.
    /// </summary>
    private void setPos(int index)
    {
        transform.localPosition = m_CameraPos[index];
        transform.localEulerAngles = m_CameraAngel[index];
    }

    /// <summary>
    /// Indices other than 0, 1 and 2 keep the previously followed bone.
    /// </summary>
    void SetFlowBone(int index)
    {
        if (mainCharacter == null)
        {
			mainCharacter = roleControl.CurRole;
        }

        if (index == 0)
        {
            neck = mainCharacter.transform.FindNode("Bone_bottom_005(mirrored)001", true).gameObject;
        }
        else if (index == 1)
        {
            neck = mainCharacter.transform.FindNode("Bip001 Spine1", true).gameObject;
        }
        else if (index == 2)
        {
            neck = mainCharacter.transform.FindNode("Bip001 Neck", true).gameObject;
        }
    }

    /// <summary>
    /// Pose 0 drifts at the full 0.5 scale and other poses at half. Pose 1 takes 1.2 seconds
    /// instead of 0.8. The drift restarts only after that time has passed, and only position is
    /// tweened, so rotation is left to Update.
    /// </summary>
    IEnumerator MoveInAction(int index)
    {

        if (index == 0)
        {
            movescale = 0.5f;
        }
        else
        {
            movescale = 0.25f;
        }

        float time = 0.8f;
        if (index == 1)
        {
            time = time + 0.4f;
        }
        CCAction.Stop(gameObject);
        CCAction.MoveLocal(gameObject, m_CameraPos[index], time, LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(time);
        m_MoveCoroutine = StartCoroutine(showCameraAni());
    }
}
