namespace Game
{
    /// <summary>
    /// Body part a dance-studio skill icon asks the player to tap.
    /// </summary>
    public enum SkillIcon
    {
        SkillIcon_None,
        SkillIcon_Head,
        SkillIcon_Hand,
        SkillIcon_Body,
        SkillIcon_Foot,
    }
}
