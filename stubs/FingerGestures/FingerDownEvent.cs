// Stands in for the FingerGestures library's finger-down event; the scripts read nothing from it.
public class FingerDownEvent
{
}
