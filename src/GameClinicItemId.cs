/// <summary>
/// Clinic tools.
/// </summary>
public enum GameClinicItemId
{
    Stethoscope,
    Thermometer,
    Perspective,
    Injector,
    Spray,
    Cotton,
    Pill,
    IceBag
}
