using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The country league: the player's country and twelve rival countries with scores, kept in
    /// GameCountryScoreStateModel and ordered best first. The player's country scores
    /// GameRecordStateModel.CountryScore.
    /// </summary>
    public class CountryScoreData
    {
        private const int RivalMaxStartScore = 30;

        private static readonly string[] s_RivalFlags =
        {
            "Flags/us", "Flags/ru", "Flags/br", "Flags/ca", "Flags/cn", "Flags/fr", "Flags/de",
            "Flags/jp", "Flags/ro", "Flags/hu", "Flags/bg", "Flags/il"
        };

        private static readonly CountryScoreData s_Instance = new CountryScoreData();

        public static CountryScoreData Instance
        {
            get { return s_Instance; }
        }

        /// <summary>
        /// The player's country's place in the saved league (1 is first).
        /// </summary>
        public int curCountryIndex
        {
            get
            {
                string icon = TallenorRoot.GetInstance<GameRecordStateModel>().CountryIconName;
                List<CountryData> list = TallenorRoot.GetInstance<GameCountryScoreStateModel>().CountryDataList;
                int index = list.FindIndex(c => c.countrySimpleName == icon);
                return index >= 0 ? index + 1 : System.Math.Max(list.Count, 1);
            }
        }

        /// <summary>
        /// Fills the league the first time: the rival countries with random starting scores and
        /// the player's country. Later calls keep the league and only re-sort it.
        /// </summary>
        public void Init()
        {
            GameCountryScoreStateModel countryModel = TallenorRoot.GetInstance<GameCountryScoreStateModel>();
            GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
            List<CountryData> list = countryModel.CountryDataList;
            if (list.Count == 0)
            {
                foreach (string icon in s_RivalFlags)
                {
                    if (icon != record.CountryIconName)
                    {
                        string name = icon.Substring(icon.LastIndexOf('/') + 1).ToUpper();
                        list.Add(new CountryData(name, icon, UnityEngine.Random.Range(0, RivalMaxStartScore + 1)));
                    }
                }
                list.Add(new CountryData(record.CountryName, record.CountryIconName, record.CountryScore));
            }
            SortCountryDataList();
        }

        /// <summary>
        /// Writes the player's score into the league, orders it best first and saves it.
        /// </summary>
        public void SortCountryDataList()
        {
            GameCountryScoreStateModel countryModel = TallenorRoot.GetInstance<GameCountryScoreStateModel>();
            GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
            List<CountryData> list = countryModel.CountryDataList;
            CountryData player = list.Find(c => c.countrySimpleName == record.CountryIconName);
            if (player != null)
            {
                player.score = record.CountryScore;
            }
            list.Sort((a, b) => b.score.CompareTo(a.score));
            countryModel.CountryDataList = list;
        }
    }
}
