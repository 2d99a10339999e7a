using System.Collections.Generic;
using LitJson;

/// <summary>
/// The gym design data (GameGLDData.GYMSkillJsonData): the gold a perfect tap is worth and one
/// GymFitnessSkillData per fitness level. Read from a JSON object with perfectTapProgressMultiplier
/// and a levels array, or from a bare array of levels; a field that is not given keeps its default.
/// </summary>
public class GymFitnessSkillGLDData
{
    public float perfectTapProgressMultiplier = 2f;
    public List<GymFitnessSkillData> levels = new List<GymFitnessSkillData>();

    public static GymFitnessSkillGLDData Parse(string json)
    {
        var data = new GymFitnessSkillGLDData();
        if (!string.IsNullOrEmpty(json))
        {
            JsonData root = JsonMapper.ToObject(json);
            JsonData levels = root;
            if (root.IsObject)
            {
                data.perfectTapProgressMultiplier = ReadFloat(root, "perfectTapProgressMultiplier", data.perfectTapProgressMultiplier);
                levels = root.ContainsKey("levels") ? root["levels"] : null;
            }
            if (levels != null && levels.IsArray)
            {
                for (int i = 0; i < levels.Count; i++)
                {
                    data.levels.Add(ReadLevel(levels[i], i + 1));
                }
            }
        }
        if (data.levels.Count == 0)
        {
            data.levels.Add(new GymFitnessSkillData());
        }
        return data;
    }

    /// <summary>
    /// The data of a fitness level; levels past the last use the last one.
    /// </summary>
    public GymFitnessSkillData GetLevel(int level)
    {
        foreach (var item in levels)
        {
            if (item.level == level)
            {
                return item;
            }
        }
        return level < levels[0].level ? levels[0] : levels[levels.Count - 1];
    }

    private static GymFitnessSkillData ReadLevel(JsonData json, int defaultLevel)
    {
        var item = new GymFitnessSkillData();
        item.level = (int)ReadFloat(json, "level", defaultLevel);
        item.trainingLengthS = ReadFloat(json, "trainingLengthS", item.trainingLengthS);
        item.requiredScoreFor1Star = (int)ReadFloat(json, "requiredScoreFor1Star", item.requiredScoreFor1Star);
        item.requiredScoreFor2Stars = (int)ReadFloat(json, "requiredScoreFor2Stars", item.requiredScoreFor2Stars);
        item.requiredScoreFor3Stars = (int)ReadFloat(json, "requiredScoreFor3Stars", item.requiredScoreFor3Stars);
        item.circleMinShowingTime = ReadFloat(json, "circleMinShowingTime", item.circleMinShowingTime);
        item.circleMaxShowingTime = ReadFloat(json, "circleMaxShowingTime", item.circleMaxShowingTime);
        item.circleMinEmitterDelayTime = ReadFloat(json, "circleMinEmitterDelayTime", item.circleMinEmitterDelayTime);
        item.circleMaxEmitterDelayTime = ReadFloat(json, "circleMaxEmitterDelayTime", item.circleMaxEmitterDelayTime);
        item.doubleCircles = (int)ReadFloat(json, "doubleCircles", item.doubleCircles);
        return item;
    }

    private static float ReadFloat(JsonData json, string key, float defaultValue)
    {
        if (!json.IsObject || !json.ContainsKey(key) || json[key] == null)
        {
            return defaultValue;
        }
        JsonData value = json[key];
        if (value.IsDouble)
        {
            return (float)(double)value;
        }
        if (value.IsInt)
        {
            return (int)value;
        }
        if (value.IsLong)
        {
            return (long)value;
        }
        float parsed;
        if (value.IsString && float.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed))
        {
            return parsed;
        }
        return defaultValue;
    }
}
