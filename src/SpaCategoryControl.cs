using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spa step bar: one button per step, in treatment order. Choosing a step tells the tool tray
/// (SpaCategorySignal) and prepares the client; a finished step (SpaNextSignal) moves on to the
/// next one, and the last one completes the spa (FinishedStarCompleteSignal).
/// </summary>
public class SpaCategoryControl : TabTale.GameView
{
    [SerializeField]
    private List<SpaCategory> m_Categories = new List<SpaCategory>()
    {
        SpaCategory.Steam, SpaCategory.Cleanser, SpaCategory.Mask, SpaCategory.Nosestrip,
        SpaCategory.Pimple, SpaCategory.PimpleSwab, SpaCategory.Pouch, SpaCategory.Concealer
    };

    /// <summary>
    /// Step buttons, in the order of m_Categories.
    /// </summary>
    [SerializeField]
    private Button[] m_Buttons = new Button[0];

    [Inject]
    public SpaCategorySignal categorySignal { get; set; }

    [Inject]
    public SpaNextSignal nextSignal { get; set; }

    [Inject]
    public Game.FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }

    private int m_CurIndex = -1;

    protected override void AddListeners()
    {
        base.AddListeners();
        nextSignal.AddListener(OnNext);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        nextSignal.RemoveListener(OnNext);
    }

    public void InitCategory()
    {
        for (int i = 0; i < m_Buttons.Length && i < m_Categories.Count; i++)
        {
            int index = i;
            m_Buttons[i].onClick.AddListener(() => Select(index));
        }
        Select(0);
    }

    private void OnNext(SpaCategory finished)
    {
        int index = m_Categories.IndexOf(finished);
        if (index >= 0 && index + 1 < m_Categories.Count)
        {
            Select(index + 1);
        }
        else if (index >= 0)
        {
            finishedStarCompleteSignal.Dispatch();
        }
    }

    /// <summary>
    /// Ignored while a tool is in use (canDrag is off) or when the step is already chosen.
    /// </summary>
    private void Select(int index)
    {
        if (index == m_CurIndex || !SpaData.Instance.canDrag)
        {
            return;
        }
        m_CurIndex = index;
        var category = m_Categories[index];
        PrepareClient(category);
        categorySignal.Dispatch(category);
    }

    private void PrepareClient(SpaCategory category)
    {
        var client = SpaData.CharacterControl;
        if (category == SpaCategory.Cleanser || category == SpaCategory.Mask)
        {
            SpaData.Instance.ResetPaintPos();
        }
        if (client == null)
        {
            return;
        }
        client.HidePimpleGuide();
        client.HidePouchGuide();
        switch (category)
        {
            case SpaCategory.Cleanser:
                client.InitCleaner();
                break;
            case SpaCategory.Pimple:
            case SpaCategory.PimpleSwab:
                client.InitPimple();
                client.MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());
                client.ShowPimpleGuide(category);
                break;
            case SpaCategory.Concealer:
                client.InitConcealer();
                break;
            case SpaCategory.Pouch:
                client.InitPouch();
                client.ShowPouchGuide();
                break;
        }
    }
}
