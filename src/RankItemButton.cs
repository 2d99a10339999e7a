using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// One row of the fans rank list: rank (medal for the top three), name and fans.
/// </summary>
public class RankItemButton : MonoBehaviour
{
    public GameObject m_Content;
    public Image rankIcon;
    public Text rankText;
    public Text nameText;
    public Text fansText;

    private int m_Index;

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    /// <summary>
    /// Adds a row for pData under pParent, numbered pIndex.
    /// </summary>
    public static RankItemButton CreateRankItem(Transform pParent, RecordVideoData pData, int pIndex)
    {
        RankItemButton item = TallenorLoad.Instantiate<RankItemButton>("RankItem", pParent);
        item.nameText.text = pData.showName;
        item.fansText.text = pData.fansNum.ToString();
        item.Index = pIndex;
        item.SetNumber();
        return item;
    }

    public void SetNumber()
    {
        if (m_Index >= 1 && m_Index <= 3)
        {
            rankIcon.gameObject.SetActive(true);
            TallenorSprite.SetSprite(rankIcon, "ico_top" + m_Index, true);
            rankText.gameObject.SetActive(false);
        }
        else
        {
            rankIcon.gameObject.SetActive(false);
            rankText.gameObject.SetActive(true);
            rankText.text = m_Index.ToString();
        }
    }

    /// <summary>
    /// Hides the row's content while it is scrolled out of view; the row keeps its place.
    /// </summary>
    public void HideItem()
    {
        m_Content.SetActive(false);
    }

    public void ShowItem()
    {
        m_Content.SetActive(true);
    }
}
