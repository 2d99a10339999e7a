// Stands in for LeanTween's easing choice. pingPong is no curve of its own: it makes the tween go
// there and back (see LTDescr.setEase).
public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInOutQuart,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeOutBounce,
    easeOutElastic,
    pingPong
}
