/*
 * Holds debug choices for a dance: a final score picked from four score toggles and a skip flag,
 * read by other code through the static Instance. Start hides the popup, wires the score toggles
 * and labels each toggle with its score. OpenPopup and ClosePopup only show or hide the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class DanceDebugPopup : MonoBehaviour
{
    public GameObject popupParent;

    public Toggle[] selectScoreToggles;

    /// <summary>
    /// Toggle i maps to finalScores[i]; Start replaces an array with fewer than four entries with
    /// the defaults.
    /// </summary>
    public int[] finalScores = new int[] { 90, 150, 240, 270 };

    /// <summary>
    /// -1 means no score toggle is on.
    /// </summary>
    private int selecFinalScore = -1;

    public Toggle skipToggle;

    private bool selectSkipDance = false;

    private static DanceDebugPopup debugPopup = null;


    public static DanceDebugPopup Instance
    {
        get
        {
            return debugPopup;
        }
    }

    void Awake()
    {
        if (debugPopup != null)
        {
            // 如果重复则销毁
            Destroy(this);
            return;
        }
        debugPopup = this;

    }


    public int GetFinalScore
    {
        get
        {
            return selecFinalScore;
        }
    }

    public bool IsSkipDance
    {
        get
        {
            return selectSkipDance;
        }
    }


    void Start()
    {
        popupParent.SetActive(false);
        selectScoreToggles[0].onValueChanged.AddListener(SelectScore);
        selectScoreToggles[1].onValueChanged.AddListener(SelectScore);
        selectScoreToggles[2].onValueChanged.AddListener(SelectScore);
        selectScoreToggles[3].onValueChanged.AddListener(SelectScore);

        if (finalScores.Length < 4)
        {
            finalScores = new int[] { 90, 150, 240, 270 };

        }

        for (int i = 0; i < selectScoreToggles.Length; i++)
        {
            selectScoreToggles[i].GetComponentInChildren<Text>().text = finalScores[i].ToString();
        }

    }


    public void OpenPopup()
    {

        popupParent.SetActive(true);

    }


    public void ClosePopup()
    {

        popupParent.SetActive(false);

    }

    public void SelectScore(bool pSelected)
    {

        selecFinalScore = -1;
        // The first toggle that is on wins; with the default scores and toggles 1 and 2 both on,
        // the score is 150.
        for (int i = 0; i < selectScoreToggles.Length; i++)
        {
            if (selectScoreToggles[i].isOn)
            {
                selecFinalScore = finalScores[i];
                return;
            }
        }

    }


    public void SelectSkipDance(bool pSkip)
    {

        // Reads the toggle itself; the pSkip argument is not used.
        selectSkipDance = skipToggle.isOn;
    }

}
