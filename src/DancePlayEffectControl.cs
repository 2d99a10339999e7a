/*
 * Collects every particle system and trail renderer under this object once in Start, then lets
 * callers retime them together, play a cheer sound by index and swap the texture on a shared
 * shadow material. SetEffectSpeed relies on Start having filled both arrays first.
 */
using UnityEngine;

public class DancePlayEffectControl : MonoBehaviour
{
    [Header("场景里烟雾等效果")]
    [Header("场景里角色脚下灯光效果")]
    public Material shadowMat;
    [Header("拖尾效果")]
    ParticleSystem[] effctParticles;
    TrailRenderer[] effctTrails;
	// Use this for initialization
	void Start () {
        // Passing true includes inactive children, so effects that are switched off at startup
        // still follow later speed changes.
        effctParticles = GetComponentsInChildren<ParticleSystem>(true);
        effctTrails = GetComponentsInChildren<TrailRenderer>(true);
	}

    int curHandIndex;
    int curSkateboardIndex;
    public void PlaySceneEffectByIndex(int pIndex)
    { 
        
    }

    public void PlayHandEffectByIndex(int pIndex, Transform pTrans)
    {
        
    }

    public void StopHandEffectByIndex(int pIndex)
    {
        
    }

    public void PlaySkateboardEffectByIndex(int pIndex, Transform pTrans)
    {
        
    }

    public void StopSkateboardEffectByIndex(int pIndex)
    {
        
    }

    public void PlayCheerEffectByIndex(int pIndex)
    { 
        // Indexes 0 to 3 each select one sound clip path; any other index plays nothing.
        switch (pIndex)
        {
            case 0:
                ZenmeNia.TallenorAudio.PlaySound("sound_effect/small_cheer");
                break;
            case 1:
                ZenmeNia.TallenorAudio.PlaySound("sound_effect/7.07");
                break;
            case 2:
                ZenmeNia.TallenorAudio.PlaySound("sound_effect/wow");
                break;
            case 3:
                ZenmeNia.TallenorAudio.PlaySound("sound_effect/woooo");
                break;
            default:
                break;
        }
    }

    public void StopCheerEffectByIndex(int pIndex)
    {

    }

    public void SetEffectSpeed(float pSpeed)
    {
        for (int i = 0; i < effctParticles.Length; i++)
        {
            effctParticles[i].playbackSpeed = pSpeed;
        }

        // Below 0.8 the trail lifetime becomes 10000 seconds, so trails practically stop fading;
        // for example 0.5 gives 10000 and 1.0 gives 1.
        float tTrailTime = pSpeed < 0.8f ? 10000 : 1;
        for (int i = 0; i < effctTrails.Length; i++)
        {
            effctTrails[i].time = tTrailTime;
        }
    }

    public void SetShadowTextureByIndex(int pIndex)
    {
        // The index is appended after a fixed "0", so 3 loads "character_shadow_effect_03" but 12
        // loads "character_shadow_effect_012"; a missing resource makes Resources.Load return
        // null, which is then set on the material.
        Texture2D pTex = Resources.Load<Texture2D>("character_shadow_effect_0" + pIndex.ToString());
        shadowMat.SetTexture("_ShadowTex", pTex);
    }

}
