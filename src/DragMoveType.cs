/// <summary>
/// Direction a drag takes once it has moved far enough; None until then.
/// </summary>
public enum DragMoveType
{
    None,
    Horizontal,
    Vertical
}
