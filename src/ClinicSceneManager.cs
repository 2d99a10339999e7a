/*
 * Runs the clinic scene. It builds a clinic-dressed copy of the player's role, plays props and
 * character clips for each used item, slides the item panel between two item sets, and switches to
 * the win clip. Signal listeners are attached in AddListeners and removed in RemoveListeners, and
 * multi-touch is off only between those calls. Item clips lock dragging until they end, except for
 * spray and cotton. After the win clip plays, isWin makes later reset requests return early.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using CalroNo.ExtentionMethods;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;

public class ClinicSceneManager : GameGenericSceneBase
{
    private TallenorRoleEntity clinicModel;
    [SerializeField]
    private Transform modelRoot;
    [SerializeField]
    private GameObject itemPanel;
    [SerializeField]
    private GameObject chairObj;

    /// <summary>
    /// Idle-clip source handed to the clinic model in initCharacter; ResetAnimation switches its
    /// poses on and off.
    /// </summary>
    private ClinicAnimationData animationData;
    /// <summary>
    /// The face and head redness materials, appended to the head renderer by AddHeadredEffect and
    /// faded by MaterialColorFade.
    /// </summary>
    private Material faceMaterial;
    private Material headMaterial;

    [SerializeField]
    private GameObject m_IceBag;
    [SerializeField]
    private GameObject m_Pill;
    [SerializeField]
    private GameObject m_Cup;
    [SerializeField]
    private ParticleSystem m_IceBagParticle;

    [Inject]
    public TallenorClinicData clinicData { get; set; }
    [Inject]
    public ClinicTipsSignal clinicTipsSignal { get; set; }
    [Inject]
    public ClinicResetAnim resetAnim { get; set; }
    [Inject]
    public ClinicPlayAnim clinicPlayAnimSignal { get; set; }
    [Inject]
    public ClinicItemDragSingal itemDragSignal { get; set; }
    [Inject]
    public ClinicPlayWinAnim clinicPlayWinAnim { get; set; }
    [Inject]
    public ClinicItemComplete clinicItemComplete { get; set; }
    [Inject]
    public EndSceneSignal endSceneSignal { get; set; }

    protected override void AddListeners()
    {
        base.AddListeners();
        Input.multiTouchEnabled = false;
        resetAnim.AddListener(ResetAnimation);
        clinicPlayAnimSignal.AddListener(PlayItemAnim);
        clinicPlayWinAnim.AddListener(PlayWinAnimation);
        clinicItemComplete.AddListener(ItemComplete);

    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        Input.multiTouchEnabled = true;
        resetAnim.RemoveListener(ResetAnimation);
        clinicPlayAnimSignal.RemoveListener(PlayItemAnim);
        clinicPlayWinAnim.RemoveListener(PlayWinAnimation);
        clinicItemComplete.RemoveListener(ItemComplete);
    }

   

    /// <summary>
    /// Holds the running showItemAnim so a new item can stop it. Only one item sequence runs at a
    /// time.
    /// </summary>
    private Coroutine mCharaterAnim;
    private void PlayItemAnim(GameClinicItemId id)
    {
        if (mCharaterAnim != null)
        {
            StopCoroutine(mCharaterAnim);
            mCharaterAnim = null;
        }
        mCharaterAnim = StartCoroutine(showItemAnim(id));
    }

    private IEnumerator showItemAnim(GameClinicItemId id)
    {
        // Spray and cotton skip the drag lock and the props. Every other item sends false to block
        // dragging, and the same signal with true restores it after the clip.
        if((id != GameClinicItemId.Spray)&&(id!=GameClinicItemId.Cotton)){
            itemDragSignal.Dispatch(false);

            switch (id)
            {
                case GameClinicItemId.Injector:
                    break;
                case GameClinicItemId.Stethoscope:
                    // The stethoscope clip starts one second late.
                    yield return new WaitForSeconds(1f);
                    break;
                case GameClinicItemId.Pill:
                    TallenorAudio.PlaySound("sound_effect/girl_medicine", false);
                    // The pill spawns pill and cup props under the model and fades the face
                    // redness.
                    TallenorLoad.Instantiate<Animation>(m_Pill, clinicModel.transform, TallenorLoad.TransStayOption.Non);
                    TallenorLoad.Instantiate(m_Cup, clinicModel.transform, TallenorLoad.TransStayOption.Non);
                    StartCoroutine(MaterialColorFade(faceMaterial));
                    break;
                case GameClinicItemId.IceBag:
                    // The ice bag prop is spawned with the Local option and fades the head
                    // redness.
                    TallenorLoad.Instantiate(m_IceBag, clinicModel.transform, TallenorLoad.TransStayOption.Local);
                    StartCoroutine(MaterialColorFade(headMaterial));
                    break;
            }
        }

        CCAnimationData animData = clinicData.GetItemAnim(id);
        if (animData != null)
        {
            clinicModel.Animation.Play(animData);
            // The wait equals the clip length, so dragging returns only after the whole clip has
            // played.
            yield return new WaitForSeconds(clinicModel.Animation.GetAnimatinClipLength(animData));

            if (id != GameClinicItemId.Spray && id != GameClinicItemId.Cotton)
            {
                itemDragSignal.Dispatch(true);
            }
        }
    }

    /// <summary>
    /// Lowers the _Color alpha by 0.5 per second, so a fully opaque material fades in about 2 s. A
    /// material whose name contains "head" first waits 1.5 s, plays the ice-bag sound and shows the
    /// particles. Both paths hide the particle object at the end.
    /// </summary>
    IEnumerator MaterialColorFade(Material mat)
    {
        if (mat.name.ToLower().Contains("head"))
        {
            yield return new WaitForSeconds(1.5f);
            TallenorAudio.PlaySound("sfx/hospital_09_ice_bag", false);
            m_IceBagParticle.gameObject.SetActive(true);
        }
        while (mat.GetColor("_Color").a > 0)
        {
            // RGB is forced to white on every step; only alpha carries the fade.
            mat.SetColor("_Color", new Color(1, 1, 1, mat.GetColor("_Color").a - Time.deltaTime * 0.5f));
            yield return new WaitForEndOfFrame();
        }
        m_IceBagParticle.gameObject.SetActive(false);
    }

    private bool isPlaying;
    /// <summary>
    /// With standby true, poses are turned off and the standby clip plays. With false, poses are
    /// re-enabled and the current clip is left alone. Once isWin is set, nothing changes, so the
    /// win clip stays.
    /// </summary>
    private void ResetAnimation(bool standby)
    {
        if (isWin)
        {
            return;
        }
        animationData.SetPoseEnable(!standby);
        if (standby)
        {
            clinicModel.Animation.Play(clinicData.ClinicStandBy);
        }
    }

    protected override void initCharacter()
    {
        base.initCharacter();
        string baseBodyID = gameGlobalData.GetRoleConfigID(gameGlobalData.GetRoleId());
        string headID = string.Empty;
        // The copy is created under the chair's parent, using the role's config ID as both of its
        // IDs.
        clinicModel = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(gameGlobalData.GetRoleId()), baseBodyID, chairObj.transform.parent, false);
        clinicModel.Dress.AddDressItem("hospital_dress_001", null);
        // Only the first headdress of the current role is copied, if it has one.
        if (roleControl.CurRole.Dress.GetDressIdsByCategory("headdress") != null && roleControl.CurRole.Dress.GetDressIdsByCategory("headdress").Count > 0)
        {
            headID = roleControl.CurRole.Dress.GetDressIdsByCategory("headdress")[0];
            clinicModel.Dress.AddDressItem(headID, null);
        }
        shapingRoleData.SetRoleData(clinicModel, gameGlobalData.GetRoleId(), false, false);

        // The hair texture is read before the role is changed, so the copy can use the same tint.
        // The texture is read only when the current role has at least one hair item.
        List<TallenorDressItemModelSet> hairItems = m_CurRole.Dress.GetDressItemsByCategory("hair");
        Texture headTexture = (hairItems != null && hairItems.Count > 0) ? hairItems[0].ItemRenderers[0].material.GetTexture("_MainTex") : null;
        clinicModel.transform.localPosition = new Vector3(0.335f, 0.324f, 0);
        animationData = new ClinicAnimationData();
        // Poses start enabled, so the idle cycle opens with a pose clip.
        animationData.SetPoseEnable(true);
        clinicModel.Dress.AddDressObject("blanket", "blanket");
        clinicModel.Animation.SetAnimationData(animationData);
        clinicModel.Animation.SetAnimatorController("clinic_animator");
        clinicModel.Animation.Play(clinicData.ClinicStandBy);
        AddHeadredEffect();
        // With no hair item on the current role, setup ends here and no hair is copied.
        if (hairItems == null || hairItems.Count == 0)
        {
            return;
        }
        else
        {
            TallenorDressItemModelSet set = hairItems[0];
            // The same hair item is added to the copy, then the texture read earlier goes on its
            // first renderer's material.
            clinicModel.Dress.AddDressItem(set.ItemHolder.id, null);
            clinicModel.Dress.GetDressItemsByCategory("hair")[0].ItemRenderers[0].material.SetTexture("_MainTex", headTexture);
        }
    }

    /// <summary>
    /// Appends face and then head redness as two extra slots after the head renderer's existing
    /// materials. For example, [orig] becomes [orig, face, head]. Nothing is appended unless both
    /// assets load.
    /// </summary>
    void AddHeadredEffect()
    {
        faceMaterial = TallenorLoad.InstantiateOrCreateAssets<Material>("face_red");
        headMaterial = TallenorLoad.InstantiateOrCreateAssets<Material>("head_red");

        if(faceMaterial!=null && headMaterial != null)
        {
            TallenorDressItemModelSet head = clinicModel.Dress.GetDressItem("head");
            Material[] newMats = new Material[head.ItemRenderers[0].materials.Length + 2];
            for (int i = 0; i < head.ItemRenderers[0].materials.Length; i++)
            {
                newMats[i] = head.ItemRenderers[0].materials[i];
            }
            newMats[newMats.Length - 1] = headMaterial;
            newMats[newMats.Length - 2] = faceMaterial;
            // Renderer.materials is read and written as a whole array, so the new slots apply only
            // once it is assigned back.
            head.ItemRenderers[0].materials = newMats;
        }

    }

    /// <summary>
    /// "downArrow" slides the panel to y -768 and clears isDown. "upArrow" slides it to y 0 and
    /// sets isDown. Main-controller touch is off for the 0.5 s tween and restored in onComplete.
    /// </summary>
    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        switch (pButtonName)
        {
            case "downArrow":
                isDown = false;
                m_MainController.TouchEnable = false;
                LeanTween.moveLocalY(itemPanel, -768f, 0.5f).setEase(LeanTweenType.easeOutBack).onComplete = () => 
                {
                    m_MainController.TouchEnable = true;
                };
                break;
            case "upArrow":
                isDown = true;
                m_MainController.TouchEnable = false;
                LeanTween.moveLocalY(itemPanel, 0f, 0.5f).setEase(LeanTweenType.easeOutBack).onComplete = () =>
                {
                   m_MainController.TouchEnable = true;
                };
                break;
            default:
                base.OnButtonClickWithButtonName(button, pButtonName);
                break;
        }
    }

    protected override void OnUnRegister()
    {
        // Clinic data is cleared and the scene end is reported before the base unregister runs.
        clinicData.Clean();
        endSceneSignal.Dispatch(TallenorSceneID.Clinic);
        base.OnUnRegister();
    }

    private void PlayWinAnimation()
    {
        clinicModel.Animation.Play(clinicData.ClinicWin);
        if (!isWin)
        {
            isWin = true;
        }
        // Clip switching is turned off after the win clip is played, and isWin blocks later
        // ResetAnimation calls.
        clinicModel.Animation.SetAutoSwithEnable(false);
        heartPar.Play();
    }

    [SerializeField]
    private ParticleSystem heartPar;
    private bool isWin;

    private bool isDownComplete;
    private bool isUpComplete;

    private bool isDown = true;

    private bool hasSentSignal;
    /// <summary>
    /// Runs on each item-complete signal. With the panel at y 0 and spray, cotton, ice bag and
    /// perspective done, it slides the panel down. With the panel at -768 and injector, pill,
    /// thermometer and stethoscope done, it slides it up. After either automatic move, the flags
    /// stop the other one from happening.
    /// </summary>
    void ItemComplete()
    {
        if(isDown && !isUpComplete && clinicData.GetClinicItemState(GameClinicItemId.Spray) && clinicData.GetClinicItemState(GameClinicItemId.Cotton) && clinicData.GetClinicItemState(GameClinicItemId.IceBag) && clinicData.GetClinicItemState(GameClinicItemId.Perspective))
        {
            OnButtonClickWithButtonName(null, "downArrow");
            isDownComplete = true;
        }

        if (!isDown && !isDownComplete && clinicData.GetClinicItemState(GameClinicItemId.Injector) && clinicData.GetClinicItemState(GameClinicItemId.Pill) && clinicData.GetClinicItemState(GameClinicItemId.Thermometer) && clinicData.GetClinicItemState(GameClinicItemId.Stethoscope))
        {
            OnButtonClickWithButtonName(null, "upArrow");
            isUpComplete = true;
        }

        if(clinicData.isAllComplete && !hasSentSignal)
        {
            Debug.LogError("1111");
            hasSentSignal = true;
        }
    }

    public override int GetSceneCompleteXP()
    {
        return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Doctor_SPA;
    }

}
