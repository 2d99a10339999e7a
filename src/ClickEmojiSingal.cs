/*
 * Declares a strange signal whose dispatch carries one Emoji to every listener.
 */
using strange.extensions.signal.impl;

public class ClickEmojiSingal : Signal<Emoji>
{
    public ClickEmojiSingal()
    {
    }
}
