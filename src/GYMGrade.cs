/// <summary>
/// Gym difficulty grade.
/// </summary>
public enum GYMGrade
{
    Easy,
    Normal,
    Hard
}
