/// <summary>
/// A clinic tool that plays its own animation once it has been dragged onto the patient.
/// </summary>
public interface IDragItemAnim
{
    void Play();
}
