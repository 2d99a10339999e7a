// Stands in for the FingerGestures library's finger-up event; the scripts read nothing from it.
public class FingerUpEvent
{
}
