using System.Collections.Generic;
using Game;
using LitJson;

/// <summary>
/// The gym design data (GameGLDData.GYMSkillJsonData): the gold a perfect tap is worth and one
/// GymFitnessSkillData per fitness level, from level 1 on.
/// </summary>
public class GymFitnessSkillGLDData
{
    public float perfectTapProgressMultiplier;
    public List<GymFitnessSkillData> levels = new List<GymFitnessSkillData>();

    public static GymFitnessSkillGLDData Parse(string json)
    {
        JsonData root = JsonMapper.ToObject(json);
        GymFitnessSkillGLDData data = new GymFitnessSkillGLDData();
        data.perfectTapProgressMultiplier = GameGLDData.ToFloat(root["perfectTapProgressMultiplier"]);
        JsonData levels = root["levels"];
        for (int i = 0; i < levels.Count; i++)
        {
            JsonData row = levels[i];
            GymFitnessSkillData item = new GymFitnessSkillData();
            item.trainingLengthS = GameGLDData.ToFloat(row["trainingLengthS"]);
            item.requiredScoreFor1Star = (int)row["requiredScoreFor1Star"];
            item.requiredScoreFor2Stars = (int)row["requiredScoreFor2Stars"];
            item.requiredScoreFor3Stars = (int)row["requiredScoreFor3Stars"];
            item.circleMinShowingTime = GameGLDData.ToFloat(row["circleMinShowingTime"]);
            item.circleMaxShowingTime = GameGLDData.ToFloat(row["circleMaxShowingTime"]);
            item.circleMinEmitterDelayTime = GameGLDData.ToFloat(row["circleMinEmitterDelayTime"]);
            item.circleMaxEmitterDelayTime = GameGLDData.ToFloat(row["circleMaxEmitterDelayTime"]);
            item.doubleCircles = (int)row["doubleCircles"];
            data.levels.Add(item);
        }
        return data;
    }

    /// <summary>
    /// The data of a fitness level; levels past the last use the last one.
    /// </summary>
    public GymFitnessSkillData GetLevel(int level)
    {
        return GameGLDData.Row(levels, level - 1);
    }
}
