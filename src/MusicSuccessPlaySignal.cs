using strange.extensions.signal.impl;

/// <summary>
/// The music plug-in started playing the picked song.
/// </summary>
public class MusicSuccessPlaySignal : Signal
{
}
