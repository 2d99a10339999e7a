using System.IO;
using UnityEngine;

/// <summary>Screenshots, and textures kept as PNG files in the persistent data folder.</summary>
public static class CCShot
{
	/// <summary>What the camera (the scene's main camera when none is given) sees inside rect of the screen.</summary>
	public static Texture2D GetScreenShotWithRect(Rect rect, Camera camera, TextureFormat format)
	{
		if (camera == null)
		{
			camera = Camera.main;
		}
		int width = (int)rect.width;
		int height = (int)rect.height;
		Texture2D image = new Texture2D(width, height, format, false);
		RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		camera.targetTexture = renderTexture;
		camera.Render();
		RenderTexture.active = renderTexture;
		image.ReadPixels(rect, 0, 0);
		camera.targetTexture = null;
		RenderTexture.active = null;
		renderTexture.Release();
		Object.Destroy(renderTexture);
		image.Apply();
		return image;
	}

	/// <summary>The file a texture saved under name is kept in.</summary>
	public static string GetTexturePersistentDataPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".png");
	}

	public static void SaveTextureToPersistentDataPath(Texture2D texture, string name)
	{
		File.WriteAllBytes(GetTexturePersistentDataPath(name), texture.EncodeToPNG());
	}
}
