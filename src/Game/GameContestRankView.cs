/*
 * Plays the end-of-contest score reveal. ShowScore is a coroutine: it slides the rank panels in
 * and names the two sides. Then, for each score category, it animates the category bars, flies an
 * icon to each total and grows each total column, and finally it decides the winner. The player's
 * category scores come from the debug popup's final score when that is positive, otherwise from
 * GameGlobalData. The opponent's total is one below the player's on the first contest, or else
 * drawn from the GLD battle score table for the current semester. Each step is a LeanTween tween
 * followed by a WaitForSeconds of matching length, so the enumerator must be run as a coroutine,
 * and the outcome is left in gameGlobalData.playerWin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TabTale;

namespace Game
{
    public class GameContestRankView : TabTale.GameView
    {
        /// <summary>
        /// Injected models: contest data gives the opponent name and dance type, GLD data the
        /// opponent score ranges, the record model the semester, first-contest flag and show count,
        /// and the global data the player's category scores and the win flag.
        /// </summary>
        [Inject]
        public ContestData contestData { get; set; }
        [Inject]
        public GameGLDData gldData { get; set; }
        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [SerializeField]
        Image PlayerBG;
        [SerializeField]
        Image BattlerBG;
        [SerializeField]
        Image PlayerTextBG;
        [SerializeField]
        Image BattlerTextBG;
        [SerializeField]
        Text PlayerText;
        [SerializeField]
        Text BattlerText;
        [SerializeField]
        Sprite m_BalletSpr;
        [SerializeField]
        Sprite m_HiphopSpr;
        [SerializeField]
        Sprite m_BalletTextBG;
        [SerializeField]
        Sprite m_HiphopTextBG;

        /// <summary>
        /// Each side's rank mask is a column whose RectTransform height follows that side's running
        /// total, and the score rank object is kept at half that height.
        /// </summary>
        [SerializeField]
        GameObject m_PlayerRankMask;
        [SerializeField]
        GameObject m_PlayerScoreRank;
        [SerializeField]
        Text m_PlayerScore;
        [SerializeField]
        Text m_PlayerName;
        [SerializeField]
        GameObject m_BattlerRankMask;
        [SerializeField]
        GameObject m_BattlerScoreRank;
        [SerializeField]
        Text m_BattlerScore;
        [SerializeField]
        Text m_BattlerName;

        [SerializeField]
        GameObject m_RankFontBG;
        [SerializeField]
        GameObject m_RankBackBG;

        [SerializeField]
        ParticleSystem m_PlayerParticle;
        [SerializeField]
        ParticleSystem m_BattlerParticle;
        [SerializeField]
        Animation m_PlayerRankParticle;
        [SerializeField]
        Animation m_BattlerRankParticle;

        /// <summary>
        /// Per-category widgets for the player, all indexed by the same category index in
        /// ShowScore, so the texts, process images, trails and boom arrays need at least as many
        /// entries as m_PlayerFlyIcons.
        /// </summary>
        [SerializeField]
        GameObject m_PlayerSkillObj;
        [SerializeField]
        GameObject[] m_PlayerFlyIcons;
        [SerializeField]
        ParticleSystem[] m_PlayerTralling;
        [SerializeField]
        ParticleSystem[] m_PlayerBoom;
        [SerializeField]
        Image[] m_PlayerProcess;
        [SerializeField]
        Text[] m_PlayerTexts;

        /// <summary>
        /// The battler arrays are read with the loop index over m_PlayerFlyIcons, so they must be
        /// at least that long too.
        /// </summary>
        [SerializeField]
        GameObject m_BattlerSkillObj;
        [SerializeField]
        GameObject[] m_BattlerFlyIcons;
        [SerializeField]
        ParticleSystem[] m_BattlerTralling;
        [SerializeField]
        ParticleSystem[] m_BattlerBoom;
        [SerializeField]
        Image[] m_BattlerProcess;
        [SerializeField]
        Text[] m_BattlerTexts;

        private int FTUECount = 5;

        // Use this for initialization
        void Start()
        {

        }

        public IEnumerator ShowScore()
        {
            // Hide the columns, names and score labels first so the reveal starts from an empty
            // board.
            m_PlayerRankMask.SetActive(false);
            m_BattlerRankMask.SetActive(false);

            m_PlayerName.gameObject.SetActive(false);
            m_BattlerName.gameObject.SetActive(false);

            m_PlayerScoreRank.SetActive(false);
            m_BattlerScoreRank.SetActive(false);

            m_RankFontBG.SetActive(true);
            m_RankBackBG.SetActive(true);

            // Park both rank panels below their final place; the tweens below raise each to local
            // y 0 over 0.6 seconds, the back panel travelling 510 units and the front one 3.24.
            m_RankFontBG.transform.localPosition = new Vector3(0, -3.24f, 0);
            m_RankBackBG.transform.localPosition = new Vector3(0, -510, 0);


            // Skill panels start 200 units out to either side; once the columns appear they slide
            // to x 100 for the player and -100 for the battler.
            m_PlayerSkillObj.transform.localPosition = new Vector3(-200, 195f, 0);
            m_BattlerSkillObj.transform.localPosition = new Vector3(200, 195f, 0);

            ZenmeNia.TallenorAudio.PlaySound("sound_effect/score_sequence");

            LeanTween.moveLocalY(m_RankFontBG, 0, 0.6f);
            LeanTween.moveLocalY(m_RankBackBG, 0, 0.6f);

            // This wait matches the 0.6-second panel tween, so the columns and names appear only
            // after the panels have arrived.
            yield return new WaitForSeconds(0.6f);
            m_PlayerRankMask.SetActive(true);
            m_PlayerScoreRank.SetActive(true);
            m_BattlerRankMask.SetActive(true);
            m_BattlerScoreRank.SetActive(true);

            m_PlayerName.text = "You";
            m_BattlerName.text = contestData.battlerName;
            m_PlayerName.gameObject.SetActive(true);
            m_BattlerName.gameObject.SetActive(true);

            LeanTween.moveLocalX(m_PlayerSkillObj, 100f, 0.5f);
            LeanTween.moveLocalX(m_BattlerSkillObj, -100f, 0.5f);
            
            yield return new WaitForSeconds(0.5f);

            // One score slot per fly icon; the debug branch writes slots 0 to 2, so there must be
            // at least three icons.
            float[] playerScores = new float[m_PlayerFlyIcons.Length];
            float[] battlerScores = new float[m_BattlerFlyIcons.Length];
            int playerScore = 0;
            int battlerScore = 0;
            int playerFans = 0;
            int battlerFans = 0;
            int curPlayerFans = 0;
            int curBattlerFans = 0;
            float UnitFans = 0;
            float HightScore = 0;

            gameGlobalData.SetContestScore(recordStateModel.ShowCompleteTimes);
            // A positive final score in the debug popup replaces the real category scores: it is
            // split into thirds and the total is the debug value itself.
            if (DanceDebugPopup.Instance != null && DanceDebugPopup.Instance.GetFinalScore > 0)
            {
                playerScores[0] = DanceDebugPopup.Instance.GetFinalScore / 3;
                playerScores[1] = DanceDebugPopup.Instance.GetFinalScore / 3;
                playerScores[2] = DanceDebugPopup.Instance.GetFinalScore / 3;
                playerScore = DanceDebugPopup.Instance.GetFinalScore;
            }
            else
            {
                // Normal path: style, skill and performance scores, the last two depending on the
                // contest's dance type; the total truncates their sum to an int.
                playerScores[0] = gameGlobalData.GetShowStyleScore;
                playerScores[1] = gameGlobalData.GetShowSkillScore(contestData.danceType);
                playerScores[2] = gameGlobalData.GetShowPerformanceScore(contestData.danceType);
                playerScore = (int)(playerScores[0] + playerScores[1] + playerScores[2]);
            }

            // The battle score table is indexed by one less than the current semester.
            int pCompleteTime = recordStateModel.CurSemester - 1;
            // On the first contest the opponent always ends one point below, so the player wins.
            // Integer division splits the total and the third category takes the remainder: a
            // total of 250 gives 83, 83 and 84.
            if (recordStateModel.FirstContest)
            {
                battlerScore = playerScore - 1;
                battlerScores[0] = battlerScore / 3;
                battlerScores[1] = battlerScore / 3;
                battlerScores[2] = battlerScore - battlerScores[0] - battlerScores[1];
            }
            else
            {
                // Otherwise the total is a random int from the table's minimum up to, but not
                // including, its maximum, split the same way.
                battlerScore = UnityEngine.Random.Range(gldData.scoresData.GetBattleScore(pCompleteTime).minOpponentTotalScore, gldData.scoresData.GetBattleScore(pCompleteTime).maxOpponentTotalScore);
                battlerScores[0] = battlerScore / 3;
                battlerScores[1] = battlerScore / 3;
                battlerScores[2] = battlerScore - battlerScores[0] - battlerScores[1];
            }

            Debug.LogError(battlerScores[0] + "  " + battlerScores[1] + "   " + battlerScores[2]);


            // The fan counts shown on the columns are the scores themselves.
            playerFans = playerScore;
            battlerFans = battlerScore;
            // The column scale is 1.5 times the higher total, so the winner's column stops at two
            // thirds of the 600-unit maximum: totals 240 and 250 give a scale of 375, and 250 maps
            // to a height of 400.
            HightScore = playerScore > battlerScore ? playerScore : battlerScore;
            HightScore *= 1.5f;
            // playerFans was just set to playerScore, so this ratio is 1 for any nonzero score and
            // each category adds its score unchanged to the running totals.
            UnitFans = (float)playerFans / playerScore;

            // Each pass reveals one category on both sides in three 0.5-second phases: the bars
            // count up, the icons fly to the totals, then the totals grow by the category score.
            for (int i = 0; i < m_PlayerFlyIcons.Length; i++)
            {
                // Bars and labels are scaled out of 100: a category score of 50 shows 50/100 with
                // the bar half filled.
                LeanTween.value(gameObject, 0, playerScores[i], 0.5f).setOnUpdate((float percent) =>
                {
                    int curScore = (int)percent;
                    m_PlayerTexts[i].text = curScore.ToString() + "/" + 100;
                    m_PlayerProcess[i].fillAmount = percent / 100f;
                });
                LeanTween.value(gameObject, 0, battlerScores[i], 0.5f).setOnUpdate((float percent) =>
                {
                    int curScore = (int)percent;
                    m_BattlerTexts[i].text = curScore.ToString() + "/" + 100;
                    m_BattlerProcess[i].fillAmount = percent / 100f;
                });
                yield return new WaitForSeconds(0.5f);


                // The score labels are placed through the main camera while the fly icons are
                // under the UI camera. The label position therefore passes through screen space to
                // get a target in UI-camera world space.
                Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(m_PlayerScore.transform.position);
                Vector3 playerUIPos = ZenmeNia.TallenorMainController.UICamera.ScreenToWorldPoint(playerScreenPos);
                Vector3 battlerScreenPos = Camera.main.WorldToScreenPoint(m_BattlerScore.transform.position);
                Vector3 battlerUIPos = ZenmeNia.TallenorMainController.UICamera.ScreenToWorldPoint(battlerScreenPos);

                LeanTween.move(m_PlayerFlyIcons[i], playerUIPos, 0.5f);
                LeanTween.scale(m_PlayerFlyIcons[i], Vector3.zero, 0.5f);
                LeanTween.move(m_BattlerFlyIcons[i], battlerUIPos, 0.5f);
                LeanTween.scale(m_BattlerFlyIcons[i], Vector3.zero, 0.5f);
                m_PlayerTralling[i].Play();
                m_BattlerTralling[i].Play();
                yield return new WaitForSeconds(0.5f);
                // After the flight the icons snap back to their starting local position.
                m_PlayerFlyIcons[i].transform.localPosition = Vector3.zero;
                m_BattlerFlyIcons[i].transform.localPosition = Vector3.zero;
                m_PlayerTralling[i].Stop();
                m_BattlerTralling[i].Stop();

                m_PlayerBoom[i].Play();
                m_BattlerBoom[i].Play();

                float height = 0;

                m_PlayerParticle.Play();
                m_BattlerParticle.Play();
                // Each column tweens from its running total to that total plus this category's
                // score. The height is the value divided by HightScore, times 600, and the score
                // rank object sits at half the height so it stays centred on the growing column.
                LeanTween.value(gameObject, curPlayerFans, curPlayerFans + playerScores[i] * UnitFans, 0.5f).setOnUpdate((float percent) =>
                {
                    height = percent / HightScore * 600f;
                    m_PlayerRankMask.GetComponent<RectTransform>().SetHeight(height);
                    m_PlayerScoreRank.transform.localPosition = new Vector3(m_PlayerScoreRank.transform.localPosition.x, height / 2, 0);
                    int curScore = (int)percent;
                    m_PlayerScore.text = curScore.ToString();
                });

                LeanTween.value(gameObject, curBattlerFans, curBattlerFans + battlerScores[i] * UnitFans, 0.5f).setOnUpdate((float percent) =>
                {
                    height = percent / HightScore * 600f;
                    m_BattlerRankMask.GetComponent<RectTransform>().SetHeight(height);
                    m_BattlerScoreRank.transform.localPosition = new Vector3(m_BattlerScoreRank.transform.localPosition.x, height / 2, 0);
                    int curScore = (int)percent;
                    m_BattlerScore.text = curScore.ToString();
                });

                yield return new WaitForSeconds(0.5f);

                // The running totals advance only after the tween, so the next category starts
                // where this one ended; the cast drops any fraction.
                curPlayerFans += (int)(playerScores[i] * UnitFans);
                curBattlerFans += (int)(battlerScores[i] * UnitFans);
                m_PlayerParticle.Stop();
                m_BattlerParticle.Stop();
            }
            // The final labels show the exact totals, overwriting the last tween's truncated
            // value.
            m_PlayerScore.text = playerFans.ToString();
            m_BattlerScore.text = battlerFans.ToString();
            // A tie counts as a player win.
            if (playerFans >= battlerFans)
            {
                gameGlobalData.playerWin = true;
            }
            else
            {
                gameGlobalData.playerWin = false;
            }
            // Only the winner's rank animation is enabled and played.
            if (gameGlobalData.playerWin)
            {
                m_PlayerRankParticle.gameObject.SetActive(true);
                m_PlayerRankParticle.Play();
            }
            else
            {
                m_BattlerRankParticle.gameObject.SetActive(true);
                m_BattlerRankParticle.Play();
            }

            // The skill panels slide back out past their start, to x -225 and 225. The coroutine
            // returns after 0.2 seconds without waiting for this 0.5-second tween.
            LeanTween.moveLocalX(m_PlayerSkillObj, -225f, 0.5f);
            LeanTween.moveLocalX(m_BattlerSkillObj, 225f, 0.5f);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
