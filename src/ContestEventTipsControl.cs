/*
 * Shows a panel with a localized hint about the next event, chosen by how many times the event was
 * completed. Start hides the panel and fills the label, and Show keeps it hidden until at least
 * one completion.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using RSG;
using TabTale;
using Game;

public class ContestEventTipsControl : GameView
{
    [SerializeField] Text title;
    [SerializeField] Text eventText;
    
    [SerializeField] GameObject mainPanel;

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        Hide();

        UpdateLabel(recordStateModel.ShowCompleteTimes);
    }
    
    public void Show()
    {
        if (recordStateModel.ShowCompleteTimes < 1)
        {
            Hide();
            return;
        }

        mainPanel.SetActive(true);
    }
    
    public void Hide()
    {
        mainPanel.SetActive(false);
    }

    public void UpdateLabel(int eventCompleteTimes)
    {
        if (eventCompleteTimes < 1)
        {
            return;
        }
        
        string textText;
        // Counts 1 to 5 pick a fixed entry, so 3 gives txt_showevent_3; from 6 on, Range(1, 8)
        // picks one of entries 1 to 7, as its integer upper bound is exclusive.
        if (eventCompleteTimes < 6)
        {
            textText = string.Format("txt_showevent_{0}", eventCompleteTimes);
        }
        else
        {
            textText = string.Format("txt_showevent_random_{0}", Random.Range(1, 8));
        }
        
        eventText.text = string.Format("{0}{1}", GameLocalization.Get("txt_next_event"), GameLocalization.Get(textText));
    }
}
