using strange.extensions.signal.impl;

/// <summary>
/// Asks the star view to drop (count, value) reward coins.
/// </summary>
public class GenerateStarSingal : Signal<int, int>
{
}
