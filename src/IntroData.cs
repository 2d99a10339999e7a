/*
 * Holds the intro dialog lines, which are looked up once when the object is built.
 */
using ZenmeNia;
using UnityEngine;
public class IntroData
{
    public string[] introDiologs1;
    public string[] introDiologs2;
    public string[] introDiologs3;
    public string[] introDiologs4;


    public IntroData()
    {
        InitDiologs();
    }

    private void InitDiologs()
    {
        // Each array holds a single localized line fetched when the constructor runs, with
        // text_intro_001 to 004 filling arrays 1 to 4 in order.
        introDiologs1 =  new string[] {
                                 GameLocalization.Get("text_intro_001"),
                            };

        introDiologs2 = new string[] { GameLocalization.Get("text_intro_002") };
        introDiologs3 = new string[] { GameLocalization.Get("text_intro_003") };

        introDiologs4 = new string[] {GameLocalization.Get("text_intro_004") };

        
    }

}
