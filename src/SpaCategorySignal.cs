using strange.extensions.signal.impl;

/// <summary>
/// A spa category (step) was chosen.
/// </summary>
public class SpaCategorySignal : Signal<SpaCategory>
{
}
