/*
 * Shows the current round count from GameDanceStudioData in the Text on the same object. The text
 * is rewritten every frame, while the data instance is fetched only once at Start.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GameRoundText : MonoBehaviour
    {

        private Text m_RoundTxt;
        private GameDanceStudioData danceStudioData;

        void Start()
        {
            m_RoundTxt = GetComponent<Text> ();
            danceStudioData = TallenorRoot.GetInstance<GameDanceStudioData> ();
        }

        void Update()
        {
            m_RoundTxt.text = danceStudioData.m_CurRounds.ToString ();
        }
    }
}
