using strange.extensions.signal.impl;

/// <summary>
/// A spa step is done; carries the finished category so the next one can follow.
/// </summary>
public class SpaNextSignal : Signal<SpaCategory>
{
}
