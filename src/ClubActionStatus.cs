/// <summary>
/// Actions the player can take in the club.
/// </summary>
public enum ClubActionStatus
{
    Action_Dance,
    Action_Talk,
    Action_Drink,
    Action_Flirt,
    Action_Pose
}
