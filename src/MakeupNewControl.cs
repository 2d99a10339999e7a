/*
 * Extends TallenorMakeupControl to handle makeup item buttons. A click paints the item at once,
 * while a drag start only records the button and item for the painting that follows. Applying an
 * item stores it in MakeupRoleData, marks its button as the single selected one and plays a
 * category effect. When painting ends, stars are awarded the first time each category-index pair
 * is used, and the choice is saved to global data. Clearing a category resets it to index 0 and
 * plays a particle and sound. Static helpers swap eye and eyebrow textures loaded from Resources.
 */
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class MakeupNewControl : TallenorMakeupControl
{
    #region Inject Dependency
    [Inject]
    public MakeupItemClickSignal makeupItemClickSignal { get; set; }
    [Inject]
    public MakeupItemDragStartSignal itemDragStartSignal { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    #endregion

    /// <summary>
    /// At most one button is shown as selected; SetSelectButton unselects the previous one.
    /// </summary>
    private MakeupItemButton m_SelectedButton;
    /// <summary>
    /// Set on drag start or through SetCurDragButton, and applied by PlayPaintEffect for
    /// direct-paint items.
    /// </summary>
    private MakeupItemButton m_CurDragButton;

    [SerializeField]
    private MakeupEffectControl m_EffectControl;
    [SerializeField]
    private GameMakeupUIControl m_UIControl;

    [SerializeField]
    private ParticleSystem m_ParticleFace;
    [SerializeField] private ParticleSystem m_ParticleEye;
    [SerializeField] private ParticleSystem m_ParticleCheek;
    [SerializeField] private ParticleSystem m_ParticleMouth;

    /// <summary>
    /// Keys are the category name and index joined by an underscore, for example "Cheek_4". A
    /// non-empty history makes IsRoleMakeuped true.
    /// </summary>
    protected List<string> MakeupHistory = new List<string>();

    private bool hasSentSignal;

    public bool one = true;

    protected override void AddListeners()
    {
        base.AddListeners();
        makeupItemClickSignal.AddListener(OnMakeupItemClick);
        itemDragStartSignal.AddListener(OnItemDragStart);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        makeupItemClickSignal.RemoveListener(OnMakeupItemClick);
        itemDragStartSignal.RemoveListener(OnItemDragStart);
    }
    public void OnMakeupItemClick(MakeupItemButton button)
    {
        // Item data is set before the early returns, so the base state points at this item even
        // when nothing is painted. An item already held by MakeupRoleData is not painted again.
        SetItemData(button.MakeupItemData);
        if (m_CurrControlExecutor == null)
            return;

        if (MakeupRoleData.Instance.ContainsData(button.MakeupItemData))
            return;

        // Order: paint, then award stars and save history, then store the item, select its button
        // and play the effect.
        m_CurrControlExecutor.PaintDirectly();
        PlayPaintEndEffect();
        OnItemButtonWork(button);
    }

  

    private void OnItemDragStart(MakeupItemButton button)
    {
        m_CurDragButton = button;
        SetItemData(button.MakeupItemData);
    }

    public override void PlayPaintEffect()
    {
        base.PlayPaintEffect();

        // The finger hint is ended as soon as painting starts; the guide is optional, hence the
        // null check.
        MakeupGuideControl makeupGuideControl = GetComponentInChildren<MakeupGuideControl>();

        if (makeupGuideControl != null)
        {
            makeupGuideControl.StopFinger();
        }

        if (m_CurrCategoryData.PaintData.paintType == TallenorMakeupPaintType.PaintDirect)
        {
            OnItemButtonWork(m_CurDragButton);
        }
    }

    public override void PlayPaintEndEffect()
    {
        base.PlayPaintEndEffect();

        // Example: category Cheek with index 4 gives "Cheek_4". Only the first use of a key
        // dispatches stars.
        string key = m_CurrItemData.Category.ToString() + "_" + m_CurrItemData.m_Index.ToString();
        if (!MakeupHistory.Contains(key))
        {
            MakeupHistory.Add(key);
            // Every branch assigns 3 and 35, so each new key dispatches (3, 35).
            int times = 3;
            int score = 35;
            if (m_CurrItemData.m_Index % 3 == 0)
            {
                int recordState = recordStateModel.GetInt(TallenorSceneID.Makeup.ToString());
                if (recordState == 0)
                {
                    times = 3;
                    score = 35;
                }
                else
                {
                    times = 3;
                    score = 35;
                }
            }
            else
            {
                times = 3;
                score = 35;
            }

            generateStarSingal.Dispatch(times, score);
        }

        if (!hasSentSignal && MakeupHistory.Count == 3)
        {
            hasSentSignal = true;
        }

        // Runs on every paint end, including repeated keys, so global data always holds the latest
        // choice.
        gameGlobalData.SetCurRoleMakeupData(m_CurrItemData.Category, m_CurrItemData.m_Index);
    }

    protected override void PlayFaceEffect()
    {
        base.PlayFaceEffect();



        if (one)
        {
            one = false;
        }
    }

    public static void SetRandomEye(TallenorRoleEntity role)
    {
        Material mat = role.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material;

        // Random.Range with ints excludes the upper bound, giving 0 to 9; adding 1 gives 1 to 10,
        // formatted with three digits as 001 to 010.
        string path = $"texture/eye/eyecolor_{Random.Range(0, 10) + 1:d3}";
        mat.mainTexture = Resources.Load<Texture2D>(path);
    }
    public bool IsRoleMakeuped()
    {
        return MakeupHistory.Count != 0;
    }
    public void SetCurDragButton(MakeupItemButton button)
    {
        m_CurDragButton = button;
        SetItemData(button.MakeupItemData);
    }
    #region Weapon Effect
    private void OnItemButtonWork(MakeupItemButton button)
    {
        // Stops an item already applied from being stored, reselected or given its effect again.
        if (MakeupRoleData.Instance.ContainsData(button.MakeupItemData)){
            return;
        }
          
        MakeupRoleData.Instance.SetData(button.MakeupItemData);
        SetSelectButton(button);


        m_EffectControl.Play(button.MakeupItemData.Category);
    }


    public void SetSelectButton(MakeupItemButton button)
    {
        // The same button is never unselected, even when it is selected twice.
        button.SetSelected();
        if (m_SelectedButton != null && m_SelectedButton != button)
        {
            m_SelectedButton.SetUnselected();
        }
        m_SelectedButton = button;
    }
    #endregion
    protected override void OnClear(TallenorMakeupCategory _category)
    {
        // Without the UI control nothing is cleared, not even the base class state.
        if (m_UIControl == null)
            return;

        base.OnClear(_category);

        // Index 0 stands for the cleared state, and its button becomes the selected one.
        MakeupRoleData.Instance.SetData(_category, 0);
        MakeupItemButton button = m_UIControl.GetItemButton(_category, 0);
        SetSelectButton(button);

        PlayClearEffect(_category);
    }
    private void PlayClearEffect(TallenorMakeupCategory _category)
    {
        // Eyebrow and Eyecolor have no case, so clearing them plays no particle or sound.
        switch (_category)
        {
            case TallenorMakeupCategory.Eyelash:
            case TallenorMakeupCategory.Eyeline:
            case TallenorMakeupCategory.Eyeshadow:
                m_ParticleEye.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;

            case TallenorMakeupCategory.Cheek:
                m_ParticleCheek.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;

            case TallenorMakeupCategory.Lipgloss:
            case TallenorMakeupCategory.Lipstick:
                m_ParticleMouth.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;

            case TallenorMakeupCategory.Painting:
                m_ParticleFace.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;
        }
    }
    /// <summary>
    /// pIndx is zero-based: 0 loads eyebrow_001 or eye_001. Eyebrow uses its own renderer; every
    /// other category uses the eyeball renderer with an eye-color texture. The loaded texture is
    /// instantiated before it is assigned.
    /// </summary>
    public static void ChangeMakeupTexture(TallenorRoleEntity pRole, TallenorMakeupCategory category, int pIndx)
    {
        Texture mat;
        Material eyeball;

        if (category == TallenorMakeupCategory.Eyebrow)
        {
            SkinnedMeshRenderer _newMeshRenderer = pRole.Body.GetRenderer(TallenorRoleRendererID.EyeBrow);
            eyeball = _newMeshRenderer.material;
            mat = GameObject.Instantiate(Resources.Load<Texture>(string.Format("texture/eyebrow/eyebrow_{0:d3}", pIndx + 1)));
        }
        else
        {
            SkinnedMeshRenderer _newMeshRenderer = pRole.Body.GetRenderer(TallenorRoleRendererID.EyeBall);
            eyeball = _newMeshRenderer.material;
            mat = GameObject.Instantiate(Resources.Load<Texture>(string.Format("texture/eyecolor/eye_{0:d3}", pIndx + 1)));
        }
        eyeball.mainTexture = mat;
    }
}
