using System;
using System.Globalization;
using UnityEngine;
using ZenmeNia;

/// <summary>Conversions between screen, UI and scene positions, and small helpers.</summary>
public static class CCTool
{
	private const string k_TimeFormat = "yyyy-MM-dd HH:mm:ss";

	/// <summary>Device models too weak for the full scenes.</summary>
	private static readonly string[] k_LowDevices = { "SM-T111" };

	/// <summary>The screen point of a position on the UI.</summary>
	public static Vector3 GetUIToScreenPos(Vector3 uiWorldPos)
	{
		return TallenorMainController.UICamera.WorldToScreenPoint(uiWorldPos);
	}

	/// <summary>The UI position under a screen point.</summary>
	public static Vector3 GetScreenToUIWorldPos(Vector3 screenPos)
	{
		Vector3 pos = TallenorMainController.UICamera.ScreenToWorldPoint(screenPos);
		pos.z = 0f;
		return pos;
	}

	/// <summary>The UI position over a position in the 3D scene.</summary>
	public static Vector3 GetSceneToUIWorldPos(Vector3 sceneWorldPos)
	{
		return GetScreenToUIWorldPos(TallenorMainController.MainCamera.WorldToScreenPoint(sceneWorldPos));
	}

	/// <summary>A time stamp for file names, to the millisecond.</summary>
	public static string GetTime()
	{
		return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
	}

	/// <summary>Now, as StringConverToDateTime reads it back.</summary>
	public static string RecordCurTime()
	{
		return DateTime.Now.ToString(k_TimeFormat, CultureInfo.InvariantCulture);
	}

	public static DateTime StringConverToDateTime(string time)
	{
		return DateTime.ParseExact(time, k_TimeFormat, CultureInfo.InvariantCulture);
	}

	public static Sprite TextureToSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	public static bool IsLowDevice()
	{
		foreach (string model in k_LowDevices)
		{
			if (SystemInfo.deviceModel.Contains(model))
			{
				return true;
			}
		}
		return false;
	}
}
