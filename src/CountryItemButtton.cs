/*
 * Shows one row of a country leaderboard: flag, name and score come from a CountryData, the
 * background is highlighted when the row's country matches the player's recorded country, and the
 * rank marker is drawn from Index. Index has to be set before SetData, because SetData ends by
 * calling SetNumber, which reads it.
 */
using System;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class CountryItemButtton : TallenorUINormalButton
{
    public Image m_FlagImage;

    public Text m_CountryText;
    public Text m_ScoreText;

    public Image rankIcon;
    public Text rankText;
    public Image m_Bg;

    public Text m_UpScore;

    private int m_Index;

    [Inject]
    public GameVideoRecordModel recordModel { get; set; }

    [Inject]
    public GameRecordStateModel stateModel { get; set; }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public void SetData(CountryData data)
    {
        //设置国家名字和国旗
        //设置国家分数
        //如果是自己国家，高亮背景
        m_ScoreText.text = data.score.ToString();
        m_CountryText.text = data.countryName;
        TallenorSprite.SetSprite(m_FlagImage,data.countrySimpleName);
        // The row's short name is compared with the recorded country icon name, and only on
        // equality is the focus background sprite applied.
        if (data.countrySimpleName == CountryJsonData.Instance.GetRecordCountryIcon())
        {
            TallenorSprite.SetSprite(m_Bg,"bg_setect_line_focus");
        }
        SetNumber();
    }

    /// <summary>
    /// Ranks 1 to 3 show a medal sprite and hide the text; any other value, including 0 or a
    /// negative, hides the icon and prints the number, so Index 7 shows the text "7".
    /// </summary>
    public void SetNumber()
    {
        //设置排行icon或字体
        if (m_Index == 1)
        {
            rankIcon.gameObject.SetActive(true);
            TallenorSprite.SetSprite(rankIcon,"ico_top1",true);
            rankText.gameObject.SetActive(false);
        }
        else if (m_Index==2)
        {
            rankIcon.gameObject.SetActive(true);
            TallenorSprite.SetSprite(rankIcon,"ico_top2",true);
            rankText.gameObject.SetActive(false);
        }
        else if (m_Index == 3)
        {
            rankIcon.gameObject.SetActive(true);
            TallenorSprite.SetSprite(rankIcon,"ico_top3",true);
            rankText.gameObject.SetActive(false);
        }
        else
        {
            rankIcon.gameObject.SetActive(false);
            rankText.gameObject.SetActive(true);
            rankText.text = m_Index.ToString();
        }
    }
}
