/// <summary>
/// Who shows an emoji and where.
/// </summary>
public enum EmojiCreateType
{
    PlayerEmojiOnHead,
    PlayerEmojiInPanel,
    BattlerEmojiOnHead,
    BattlerEmojiInPanel
}
