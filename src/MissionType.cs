/// <summary>
/// StoryMission belongs to a semester's story; BallonFollow is a free side mission and StoreFollow
/// a side mission that leads to a store item.
/// </summary>
public enum MissionType
{
    StoryMission,
    BallonFollow,
    StoreFollow
}
