/// <summary>
/// Spa treatment steps.
/// </summary>
public enum SpaCategory
{
    Steam,
    Cleanser,
    Pimple,
    PimpleSwab,
    Concealer,
    Pouch,
    Mask,
    Nosestrip
}
