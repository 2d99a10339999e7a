/*
 * Shows a score from 0 to 100 as text and as a radial or bar fill, where 100 means a full bar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreProgress : MonoBehaviour
{
    [SerializeField]
    Image progressImage;

    [SerializeField]
    Text scoreText;

    [SerializeField]
    ScoreType scoreType;

    public ScoreType Type
    {
        get { return scoreType; }
    }

    void Start()
    {
        scoreText.text = "0";
        progressImage.fillAmount = 0;
    }

    /// <summary>
    /// A coroutine, so callers must start it. The count-up lasts score/100 seconds (80 takes 0.8 s)
    /// while the text pulses at 1.2x. Cancelling afterwards stops both the pulse and the value
    /// tween on the text object.
    /// </summary>
    public IEnumerator SetProgress(int score)
    {
        float time = (float)score / 100f;
        LeanTween.scale(scoreText.gameObject, Vector3.one * 1.2f, 0.07f).setLoopPingPong();
        LeanTween.value(scoreText.gameObject, (value) =>
        {
            scoreText.text = Mathf.RoundToInt(value).ToString();
            progressImage.fillAmount = value / 100f;
        }, 0, score, time);
        yield return new WaitForSeconds(time);
        LeanTween.cancel(scoreText.gameObject);
        scoreText.transform.localScale = Vector3.one;
    }

    public void SetProgressNoAnim(int score)
    {
        // Cancel any running count-up first, or it would keep overwriting the values set here.
        LeanTween.cancel(scoreText.gameObject);
        scoreText.text = score.ToString();
        progressImage.fillAmount = score / 100f;
    }
}
