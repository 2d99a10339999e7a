/*
 * Maps a screen-space rect onto a panel's anchors by dividing by the screen size.
 * GetLandscapeRatio reports the resulting width fraction.
 */
using UnityEngine;

/// <summary>
/// 针对刘海屏机型调整UI位置
/// </summary>
public class SetCanvasBounds : MonoBehaviour {

    public RectTransform panel;// To be assigned in inspector

    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    Rect GetSafeArea()
    {
        // Covers the whole screen, so applying it gives anchors (0,0) to (1,1) and a landscape
        // ratio of 1.
        return new Rect(0, 0, Screen.width, Screen.height);
    }

    void ApplySafeArea(Rect area)
    {
        var anchorMin = area.position;
        var anchorMax = area.position+area.size;
        // Example: screen width 2000 with an area from x 100, width 1800, gives anchor x 0.05 to
        // 0.95, and GetLandscapeRatio returns 0.9.
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }

    public float GetLandscapeRatio()
    {
        return panel.anchorMax.x - panel.anchorMin.x;
    }

    void Update()
    {
    }

}
