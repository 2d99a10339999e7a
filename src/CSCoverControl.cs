/*
 * Switches the cover scene between its default look and a chosen photo cover, driven by three
 * injected signals. A start selection sets the cover sprite and the curtain texture. The show
 * signal swaps the selected cover with the default background. The retry signal restores the
 * starting curtains. Handlers are added and removed in the view's registration hooks, so each
 * signal keeps the same handler paired.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 封面控制器
/// </summary>
public class CSCoverControl : TabTale.GameView
{
    [SerializeField]
    private GameObject curtainGameobject;

    [SerializeField]
    private GameObject normalCurtain;

    /// <summary>
    /// 封面图
    /// </summary>
    [SerializeField]
    private Sprite[] m_PhotoCoverArray;

    /// <summary>
    /// 默认背景
    /// </summary>
    [SerializeField]
    private GameObject m_Nomal_Bg;

    [SerializeField]
    private Image m_SelectedCover;

    [Inject]
    public CSCoverShowSingal m_CoverShowSingal { get; set; }

    [Inject]
    public CSStartSelectedSingal m_SelectedSingal { get; set; }

    [Inject]
    public CSRetrySingal csRetrySingal { get; set; }

    protected override void AddListeners()
    {
        m_CoverShowSingal.AddListener(SetCoverEnable);
        m_SelectedSingal.AddListener(SetPhotoCover);
        csRetrySingal.AddListener(Init);
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CoverShowSingal.RemoveListener(SetCoverEnable);
        m_SelectedSingal.RemoveListener(SetPhotoCover);

        csRetrySingal.RemoveListener(Init);
    }

    protected override void Start()
    {
        base.Start();
        Init();
    }

    /// <summary>
    /// Resets to the starting state, with the photo curtain hidden and the plain curtain shown.
    /// Runs at Start and on every retry, and either curtain may be unassigned.
    /// </summary>
    private void Init()
    {
        if (curtainGameobject != null)
        {
            curtainGameobject.SetActive(false);
        }

        if (normalCurtain != null)
        {
            normalCurtain.SetActive(true);
        }
    }

    public void SetCoverEnable(bool enable)
    {
        if (m_SelectedCover != null)
        {
            m_SelectedCover.gameObject.SetActive(enable);
        }

        // The default background is always set opposite to the selected cover.
        m_Nomal_Bg.SetActive(!enable);
    }

    private void SetPhotoCover(int index)
    {
        // Out-of-range indices leave the cover unchanged; for example, index 3 with three sprites
        // is ignored.
        if (index < 0 || index >= m_PhotoCoverArray.Length) return;

        m_SelectedCover.sprite = m_PhotoCoverArray[index];

        if (curtainGameobject != null)
        {
            curtainGameobject.SetActive(true);
            curtainGameobject.GetComponent<Renderer>().material.SetTexture("_MainTex", m_PhotoCoverArray[index].texture);
        }

        if (normalCurtain != null)
        {
            normalCurtain.SetActive(false);
        }
    }
}
