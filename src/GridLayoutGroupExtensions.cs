using UnityEngine.UI;

public static class GridLayoutGroupExtensions
{
	/// <summary>Lays the grid out as info says.</summary>
	public static void SetInfo(this GridLayoutGroup grid, GridInfo info)
	{
		grid.cellSize = info.cellSize;
		grid.padding = info.padding;
		grid.spacing = info.spacing;
	}
}
