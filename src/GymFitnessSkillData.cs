/// <summary>
/// Gym design data for one fitness level: training length, the gold scores for 1 to 3 stars, how
/// long circles show and how often they come, and the chance (percent) of a double circle.
/// </summary>
public class GymFitnessSkillData
{
    public float trainingLengthS;
    public int requiredScoreFor1Star;
    public int requiredScoreFor2Stars;
    public int requiredScoreFor3Stars;
    public float circleMinShowingTime;
    public float circleMaxShowingTime;
    public float circleMinEmitterDelayTime;
    public float circleMaxEmitterDelayTime;
    public int doubleCircles;
}
