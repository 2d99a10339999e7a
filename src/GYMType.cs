/// <summary>
/// Fitness mini-game kinds; the gym picks ids 6 to 9 from a bag and casts them.
/// </summary>
public enum GYMType
{
    Rope = 6,
    Bike = 7,
    Hula = 8,
    Weight = 9
}
