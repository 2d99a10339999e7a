/*
 * Reveals a judge's medal with a score out of 10. The panel starts at zero scale and pops up along
 * with a sound and a particle effect. A "perfect" badge pops in only when the score is 10 or more.
 * `ShowMedalNoAnim` jumps straight to the same final state.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

public class ShowNpcMedal : MonoBehaviour
{
    [SerializeField] GameObject mainPanel;
    [SerializeField] Image medalImage;
    [SerializeField] Text myScoreNum;
    [SerializeField] GameObject perfectTips;

    void Start()
    {
        mainPanel.transform.localScale = Vector3.zero;
        perfectTips.SetActive(false);
    }

    public void ShowMedal(float scoreNum)
    {
        // The perfect check floors the unclamped input, but the text shows the clamped value with
        // one decimal. For example, 9.96 shows "10.0", yet it floors to 9, so no badge appears.
        int score = Mathf.FloorToInt(scoreNum);
        scoreNum = Mathf.Clamp(scoreNum, 0, 10);
        myScoreNum.text = string.Format("{0:F1}", scoreNum);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03, false);
        GameObject effect = TallenorLoad.Instantiate("particle/medalShowEffect", transform, TallenorLoad.TransStayOption.Non);
        effect.transform.SetLocal_Y(55);
        LeanTween.scale(mainPanel, Vector3.one, 0.3f).onComplete = () =>
        {
            if (score >= 10)
            {
                perfectTips.SetActive(true);
                perfectTips.transform.localScale = Vector3.one * 4f;
                // The badge drops from four times its size to normal in 0.2 s, after the panel has
                // finished its 0.3 s pop.
                LeanTween.scale(perfectTips, Vector3.one, 0.2f);
            }
        };
    }

    public void ShowMedalNoAnim(float scoreNum)
    {
        // Cancel pending tweens so a running pop-up cannot later overwrite the final scales set
        // here; no sound or effect is played on this path.
        LeanTween.cancel(mainPanel);
        LeanTween.cancel(perfectTips);
        scoreNum = Mathf.Clamp(scoreNum, 0, 10);
        myScoreNum.text = string.Format("{0:F1}", scoreNum);
        mainPanel.transform.localScale = Vector3.one;
        if (Mathf.FloorToInt(scoreNum) >= 10)
        {
            perfectTips.SetActive(true);
            perfectTips.transform.localScale = Vector3.one;
        }
    }
}
