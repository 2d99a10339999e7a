/*
 * Sets up the salon character and its temporary hair props, then changes, colors and resets the
 * hair. InitCharacter must run first: it takes the current role from roleControl, hides its hair,
 * headdress and some accessories, and attaches a fake salon hair, a particle effect and mesh
 * colliders on the head and body. AddMoveWater, PlayBlowAnimation and the paint and finish effects
 * act on objects made during setup, while SetHair and SetHairColor swap and tint the real hair and
 * mark hair_updated. ResetHair undoes the setup, and animation requests arrive through the
 * switch-animation signal.
 */
using Coffee.UIEffects;
using ZenmeNia;
using Game;
using TabTale;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonRoleControl : GameView
{
    /// <summary>
    /// Read from the root of the fake hair in AddFakeHair; PlayBlowAnimation drives it.
    /// </summary>
    [HideInInspector]
    public HairMoveAnimationControl m_MoveHair;
    /// <summary>
    /// Set by AddMoveWater from the loaded water prefab and null until then.
    /// </summary>
    [HideInInspector]
    public HairMoveAnimationControl m_MoveWater;

    /// <summary>
    /// Head water drops from the same prefab, exposed as HeadWater so HairsalonWaterControl can
    /// hide a drop by its index.
    /// </summary>
    private HairSalonDyeWaterHideControl m_DropWater;

    private ParticleSystem m_HairParticle;
    private GameObject m_FakeHair;
    private TallenorRoleEntity m_Role;

    [SerializeField]
    private Transform m_HairRoot;
    [SerializeField]
    private ParticleSystem m_PaintHairParticle;
    [SerializeField]
    HairPaintColorControl m_PaintColorControl;

    /// <summary>
    /// Renderer of the real hair item, captured in the load callback of SetHair; SetHairColor
    /// writes to its material.
    /// </summary>
    SkinnedMeshRenderer m_HairRenderer;
    Texture m_OriginTexture;
    /// <summary>
    /// Set to true by SetHair (when updateKey is true), SetHairColor and SetHairUpdatred; nothing
    /// in this class clears it.
    /// </summary>
    public bool hair_updated;

    /// <summary>
    /// Added in InitCharacter for the head and body meshes and destroyed in ResetHair.
    /// </summary>
    MeshCollider m_HeadCollider;
    MeshCollider m_BodyCollider;

    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
    [Inject]
    public GameGlobalData gameData { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public ShapingRoleData shapingRoleData { get; set; }

    [SerializeField]
    HairSalonAllItemView allItemView;

    /// <summary>
    /// Both lists are created empty in Start.
    /// </summary>
    [HideInInspector]
    public List<string> cutHairList;
    [HideInInspector]
    public List<string> curlyAnimList;

    GameObject moveWater;
    bool isChangeHair;

    [HideInInspector]
    public Animation hairAnim;

    public HairSalonDyeWaterHideControl HeadWater
    {
        get
        {
            return m_DropWater;
        }
    }

    public SkinnedMeshRenderer HairRenderer
    {
        get
        {
            return m_HairRenderer;
        }
    }

    public TallenorRoleEntity Role
    {
        get
        {
            return m_Role;
        }
    }

    public MeshCollider HeadCollider
    {
        get
        {
            return m_HeadCollider;
        }
    }

    public MeshCollider BodyCollider
    {
        get
        {
            return m_BodyCollider;
        }
    }

    protected override void AddListeners()
    {
        base.AddListeners();

        // This is an assignment, not +=, so it replaces any handler already set on
        // allItemView.onPlayCategory.
        allItemView.onPlayCategory = PlayCategory;
        switchAnimation.AddListener(ControlPlayHairAnimation);
    }

    protected override void RemoveListeners()
    {
        switchAnimation.RemoveListener(ControlPlayHairAnimation);

        base.RemoveListeners();
    }

    private void PlayCategory(HairsalonCategory category)
    {
        if (category == HairsalonCategory.ShowRight)
        {
           
        }
    }

    protected override void Start()
    {
        base.Start();

        cutHairList = new List<string>();
        curlyAnimList = new List<string>();
    }

    public void InitCharacter()
    {
        m_Role = roleControl.CurRole;
        m_Role.gameObject.SetActive(true);
        m_Role.Animation.SetCrossEnable(false);
        m_Role.Animation.SetAnimationData(new HairSalonAnimationData());
        m_Role.Animation.SetAnimatorController("hairsalon_animator");
        m_Role.Animation.Play("salon_standby_01");
        m_Role.Animation.SetAutoSwithEnable(true);

        // Places the character slightly higher (0.36 instead of 0.32) when
        // GameGlobalData.IsSafeArea() reports a safe area.
        if (GameGlobalData.IsSafeArea())
        {
                m_Role.transform.SetLocal_Y(0.36f);
        }
        else
        {
            m_Role.transform.SetLocal_Y(0.32f);
        }

        // The real hair and headdress are hidden so the fake hair added next is the only hair
        // shown; ResetHair turns both back on.
        m_Role.Dress.SetDressItemsActiveByCategory("headdress", false);
        m_Role.Dress.SetDressItemsActiveByCategory("hair", false);

        AddFakeHair();

        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, false);
        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, false);
        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, false);

        // The finish particle is parented to the head bone with a small local offset so it follows
        // the head; PlayFinishedEffect plays it and ResetHair destroys it.
        m_HairParticle = TallenorLoad.Instantiate<ParticleSystem>("hairParticle", m_Role.Body.GetBone(TallenorRoleBoneID.Head), TallenorLoad.TransStayOption.Non);
        m_HairParticle.transform.localPosition = new Vector3(-0.1f, -0.1f, 0);

        SkinnedMeshRenderer headRenderer = m_Role.Body.GetRenderer(TallenorRoleRendererID.Head);
        // Each collider uses its renderer's shared mesh, so calling InitCharacter again without
        // ResetHair would add a second collider to each object.
        m_HeadCollider = headRenderer.gameObject.AddComponent<MeshCollider>();
        m_HeadCollider.sharedMesh = headRenderer.sharedMesh;

        SkinnedMeshRenderer bodyRenderer = m_Role.Body.GetRenderer(TallenorRoleRendererID.Body);
        m_BodyCollider = bodyRenderer.gameObject.AddComponent<MeshCollider>();
        m_BodyCollider.sharedMesh = bodyRenderer.sharedMesh;
    }
    public void RemoveMoveHair()
    {
        // Only deactivates the fake hair; DestroyFakeHair is the call that removes it.
        if (m_FakeHair != null)
        {
            m_FakeHair.gameObject.SetActive(false);
        }
    }

    public void AddMoveWater()
    {
        // Loaded under m_HairRoot keeping its local transform; both controls are looked up among
        // the loaded object's children, so HeadWater and the blow animation depend on this call.
        moveWater = TallenorLoad.Instantiate("moveDropWater", m_HairRoot, TallenorLoad.TransStayOption.Local);
        m_MoveWater = moveWater.GetComponentInChildren<HairMoveAnimationControl>();
        m_DropWater = moveWater.GetComponentInChildren<HairSalonDyeWaterHideControl>();
    }
    public void RemoveMoveWater()
    {
        if (moveWater != null)
        {
            Destroy(moveWater);
        }
    }

    public void PlayBlowAnimation(HailsalonAnimationType type)
    {
        // Start calls both controls without null checks, so AddMoveWater and AddFakeHair must have
        // run; End skips whichever control is missing.
        switch (type)
        {
            case HailsalonAnimationType.Start:
                m_MoveWater.beginStart();
                m_MoveHair.beginStart();
                break;

            case HailsalonAnimationType.End:
                if (m_MoveWater != null)
                {
                    m_MoveWater.beginEnd();
                }

                if (m_MoveHair != null)
                {
                    m_MoveHair.beginEnd();
                }
                break;
        }
    }

    public void PlayFinishedEffect()
    {
        // Simulate(0, true) resets the particle system to time zero, so each call replays the
        // effect from the beginning.
        m_HairParticle.Simulate(0, true);
        m_HairParticle.Play();

        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15, false);
    }

    public void PlayPaintHairEffect(Color color)
    {
        // Renderer.material gives this renderer its own material instance, so the tint does not
        // reach other users of the shared material; Stop, Simulate(0, true) and Play then restart
        // the effect in the new color.
        m_PaintHairParticle.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", color);

        m_PaintHairParticle.Stop();
        m_PaintHairParticle.Simulate(0, true);
        m_PaintHairParticle.Play();
    }

    public void SetHair(int index, bool updateKey = true)
    {
        Role.Dress.SetDressItemsActiveByCategory("hair", true);
        isChangeHair = true;


        // D3 pads the index to three digits: index 7 gives hair_007_001.
        string hair = string.Format("hair_{0:D3}_001", index);

        // The current hair ids are removed first only when the first of them equals the requested
        // name.
        var hairIds = Role.Dress.GetDressIdsByCategory("hair");
        if (hairIds[0].Equals(hair))
        {
            Role.Dress.RemoveDressItem(hairIds);
        }

        // Any headdress is dropped here, so one comes back only through the range check below.
        Role.Dress.RemoveDressItemByCategory("headdress");


        // The renderer is captured in the load callback; SetHairColor relies on m_HairRenderer, so
        // this method must have loaded a hair first.
        Role.Dress.AddDressItem(hair, modelSet => {
            m_HairRenderer = modelSet.ItemRenderers[0];
        });

     

        // Hair indices 24 to 33 come with a matching headdress numbered 1 to 10: index 25 adds
        // hiphop_headdress_002_001.
        if (index > 23 && index < 34)
        {
            int headdressIndex = index - 23;
            string headdress = string.Format("hiphop_headdress_{0:D3}_001", headdressIndex);
            Role.Dress.AddDressItem(headdress);
        }

        // Passing false changes the hair without setting hair_updated.
        if (updateKey)
        {
            hair_updated = true;
        }
    }

    public void SetHairColor(int index)
    {
        // The color comes from HairSalonData by index and is written to the _Color property of the
        // hair renderer's own material instance.
        Color color = HairSalonData.Instance.GetChangeColorByIndex(index);

        // hair shader  _Color
        m_HairRenderer.material.SetColor("_Color", color);


        hair_updated = true;
    }

    public void SetHairUpdatred()
    {
        hair_updated = true;
    }

    public void ResetHair()
    {
        // Reverses InitCharacter by showing the hidden hair, headdress and accessory layers again
        // and destroying the fake hair, particle object and both colliders; the null checks let it
        // run even when some of these were never created.
        Role.Dress.SetDressItemsActiveByCategory("hair", true);
        Role.Dress.SetDressItemsActiveByCategory("headdress", true);

        DestroyFakeHair();

        if (m_HairParticle != null)
        {
            Destroy(m_HairParticle.gameObject);
        }

        Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, true);
        Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, true);
        Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, true);

        if (m_HeadCollider != null)
        {
            Destroy(m_HeadCollider);
        }

        if (m_BodyCollider != null)
        {
            Destroy(m_BodyCollider);
        }
    }



    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    void ControlPlayHairAnimation(CCAnimationData animationD, bool autoSwitch)
    {
        // Auto-switch is applied before the play decision, so it changes even when the request is
        // skipped.
        roleControl.CurRole.Animation.SetAutoSwithEnable(autoSwitch);

        // Standby always plays, while any other animation is ignored as long as the character is
        // in the Look or Mirror01 animation, so those are not cut off.
        if (animationD == HairSalonData.Instance.CA_Salon_Standby01)
        {
            roleControl.CurRole.Animation.Play(animationD);
        }
        else
        {
            if (roleControl.CurRole.Animation.CurrAnimData != HairSalonData.Instance.CA_Salon_Look && roleControl.CurRole.Animation.CurrAnimData != HairSalonData.Instance.CA_Salon_Mirror01 )
            {
                roleControl.CurRole.Animation.Play(animationD);
            }
        }
    }

    public void DestroyFakeHair()
    {
        if (m_FakeHair != null)
        {
            Destroy(m_FakeHair);
        }
    }

    public void AddFakeHair()
    {
        // The fake hair is parented to the Bip001 Head bone keeping its local transform, so it
        // moves with the head.
        Transform head = m_Role.Dress.GetBone("Bip001 Head");
        m_FakeHair = TallenorLoad.Instantiate("hairforsalon", head, TallenorLoad.TransStayOption.Local);
        List<Renderer> meshs = new List<Renderer>(m_FakeHair.GetComponentsInChildren<Renderer>());
        
        meshs.ForEach(pMesh =>
        {
            // Renderers whose name contains hair_stick_0 keep their material; every other renderer
            // gets the paint material for the role's stored hair color index, and hair_000 first
            // has its shader replaced through Shader.Find.
            if (!pMesh.gameObject.name.Contains("hair_stick_0"))
            {
                if (pMesh.gameObject.name == "hair_000")
                {
                    Shader toonShader = Shader.Find("Tallenor/Toon/Transparent Cutout (HSV, Replace Hue)");
                    pMesh.material.shader = toonShader;
                }

                HairColorData.Instance.SetHairMaterial(pMesh, HairColorData.Instance.GetPaintData(gameData.curRoleInfos.hairColorIndex));

            }
        });


        // Both components are read from the root object, not from its children.
        m_MoveHair = m_FakeHair.GetComponent<HairMoveAnimationControl>();
        hairAnim = m_FakeHair.GetComponent<Animation>();
    }
}
