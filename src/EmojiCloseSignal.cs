using strange.extensions.signal.impl;

/// <summary>
/// 请求关闭表情信号
/// </summary>
public class EmojiCloseSignal : Signal<int>
{

}
