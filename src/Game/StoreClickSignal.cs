using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Sent with the name of the store item the player tapped.
    /// </summary>
    public class StoreClickSignal : Signal<string>
    {
    }
}
