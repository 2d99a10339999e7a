using strange.extensions.signal.impl;

/// <summary>
/// 请求显示表情信号
/// </summary>
public class RequestShowEmojiSingal : Signal<EmojiOpportunity>
{
}
