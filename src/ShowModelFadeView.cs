/*
 * Fades a model in or out by tweening the "_Cutoff" float on the materials of every MeshRenderer
 * found under it at Awake. A particle effect moves along with the fade. Open hides needShowLaster
 * objects, sets "_Revert", tweens "_Cutoff" for 1 s and reveals those objects at the end. Close
 * cancels running tweens, hides needHideAhead objects and runs a 1 s fade that ends by destroying
 * this GameObject. isForwardDirection swaps the start and end values of both the fade and the
 * particle path.
 */
using ZenmeNia;
using Game;
using UnityEngine;

public class ShowModelFadeView : MonoBehaviour
{
    public GameObject effectObj;
    public Vector3 initParticlePos;
    public Vector3 targetParticlePos;

    /// <summary>
    /// Filled once in Awake from each renderer's material. Renderers added later are not faded.
    /// </summary>
    Material[] mats;
    [SerializeField]
    private GameObject[] needHideAhead;// 显示动画开始侯要提前隐藏的物体
    [SerializeField]
    private GameObject[] needShowLaster;// 消失渐隐动画结束后再显示的物体
    [SerializeField]
    private GameObject unMoveEffect;
    public bool isForwardDirection = true;
    private string Cutoff = "_Cutoff";
    private string Revert = "_Revert";
    [SerializeField]
    private float m_MaxFloat = 1f;//取代颜色的值，用于调节效果

    void Awake()
    {
        MeshRenderer[] FadeModel = gameObject.GetComponentsInChildren<MeshRenderer>();
        mats = new Material[FadeModel.Length];
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i] = FadeModel[i].material;
        }
    }

    void Update()
    {
        // Pressing W runs Open and pressing X runs Close while the object is active.
        if (Input.GetKeyDown(KeyCode.W))
        {
            Open();
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            Close();
        }
    }

    public void Open()
    {
        // 播放动画
        if (needShowLaster != null && needShowLaster.Length > 0)
        {
            foreach (var item in needShowLaster)
            {
                item.SetActive(false);
            }
        }
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);

        // Forward sets "_Revert" to 0 and tweens "_Cutoff" from m_MaxFloat to 0. Reverse sets
        // "_Revert" to 1 and tweens from 0 to m_MaxFloat. With m_MaxFloat 1, forward goes 1 → 0 in
        // 1 s.
        if (isForwardDirection)
        {
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].SetFloat(Revert, 0);
                mats[j].SetFloat(Cutoff, m_MaxFloat);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j].SetFloat(Cutoff, value);
                }
            }, m_MaxFloat, 0, 1).onComplete = OnEffectOver;
        }
        else
        {
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].SetFloat(Revert, 1);
                mats[j].SetFloat(Cutoff, 0);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j].SetFloat(Cutoff, value);
                }
            }, 0, m_MaxFloat, 1).onComplete = OnEffectOver;
        }
        PlayParticle();
    }
    /// <summary>
    /// Runs only when Open's tween finishes. A Close before then cancels it, and needShowLaster
    /// stays hidden.
    /// </summary>
    void OnEffectOver()
    {
        if (needShowLaster != null && needShowLaster.Length > 0)
        {
            foreach (var item in needShowLaster)
            {
                item.SetActive(true);
            }
        }
    }

    public void Close()
    {
        // Stops an unfinished Open tween, so it cannot keep writing "_Cutoff" during the fade out.
        LeanTween.cancel(gameObject);// 先取消之前的动画
        // Uses the same "_Cutoff" range as Open but flips "_Revert": 1 for forward, 0 for reverse.
        if (isForwardDirection)
        {
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].SetFloat(Revert, 1);
                mats[j].SetFloat(Cutoff, m_MaxFloat);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j].SetFloat(Cutoff, value);
                }
            }, m_MaxFloat, 0, 1).setOnComplete(() =>
            {
                // The object is gone 1 s after Close. Replace relies on this to remove an old
                // scene prefab.
                Destroy(gameObject);
            });
        }
        else
        {
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].SetFloat(Revert, 0);
                mats[j].SetFloat(Cutoff, 0);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j].SetFloat(Cutoff, value);
                }
            }, 0, m_MaxFloat, 1).setOnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
        // These objects are turned off at once, while the fade runs.
        if (needHideAhead != null && needHideAhead.Length > 0)
        {
            foreach (var item in needHideAhead)
            {
                item.SetActive(false);
            }
        }
    }


    //播放粒子特效
    void PlayParticle()
    {
        // Forward moves the effect from initParticlePos to targetParticlePos in 1 s; reverse moves
        // it back. Particles under effectObj play, and so do those under unMoveEffect, which is
        // not moved.
        if (isForwardDirection)
        {
            effectObj.transform.localPosition = initParticlePos;
            LeanTween.moveLocal(effectObj, targetParticlePos, 1);
        }
        else
        {
            effectObj.transform.localPosition = targetParticlePos;
            LeanTween.moveLocal(effectObj, initParticlePos, 1);
        }
        ParticleSystem[] particle = effectObj.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].Play();
        }
        if (unMoveEffect != null)
        {
            particle = unMoveEffect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particle.Length; i++)
            {
                particle[i].Play();
            }
        }
    }
}
