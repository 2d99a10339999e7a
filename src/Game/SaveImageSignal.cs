using System;
using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Asks to save the image file at the given path to the device; the callback reports success.
    /// </summary>
    public class SaveImageSignal : Signal<string, Action<bool>>
    {
    }
}
