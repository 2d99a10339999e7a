/// <summary>
/// Gym design data for one fitness level: training length, the gold scores for 1 to 3 stars, how
/// long circles show and how often they come, and the chance (percent) of a double circle.
/// </summary>
public class GymFitnessSkillData
{
    public int level = 1;
    public float trainingLengthS = 30f;
    public int requiredScoreFor1Star = 20;
    public int requiredScoreFor2Stars = 40;
    public int requiredScoreFor3Stars = 60;
    public float circleMinShowingTime = 1.5f;
    public float circleMaxShowingTime = 2.5f;
    public float circleMinEmitterDelayTime = 0.6f;
    public float circleMaxEmitterDelayTime = 1.2f;
    public int doubleCircles = 20;
}
