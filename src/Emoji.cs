using System.Collections.Generic;

/// <summary>
/// 单个表情信息
/// </summary>
public class Emoji
{
    /// <summary>
    /// 类型
    /// </summary>
    public EmojiType type;

    /// <summary>
    /// 表情内容
    /// </summary>
    public string emojiContent;

    /// <summary>
    /// 对手应对表情
    /// </summary>
    public List<Emoji> opponentDatas;

    /// <summary>
    /// Text entries get their content from GameLocalization.Get when built, so a later language
    /// change does not reach existing Emoji objects. opponentDatas stays null until it is assigned.
    /// </summary>
    public Emoji(EmojiType type, string content)
    {
        this.type = type;
        emojiContent = content;
    }

    /// <summary>
    /// Leaves type at its default value and both content and opponentDatas null.
    /// </summary>
    public Emoji()
    {
    }
}
