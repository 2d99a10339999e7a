using UnityEngine;

/// <summary>
/// Layout of an item list's grid: cell size, padding and spacing, chosen per category.
/// </summary>
public class GridInfo
{
    public Vector2 cellSize;
    public RectOffset padding;
    public Vector2 spacing;
}
