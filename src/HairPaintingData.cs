using UnityEngine;

/// <summary>
/// One hair colour: its index (1-based, as saved in GameRoleDB.hairColorIndex), the colour and the
/// colour texture that painting lays on the hair.
/// </summary>
public class HairPaintingData
{
    public int index;
    public Color color;
    public string texturePath;

    public Texture2D Texture
    {
        get { return Resources.Load<Texture2D>(texturePath); }
    }
}
