/*
 * Points arrive as texture positions and become canvas pixels; m_PixelScale turns brush sizes and
 * spacing from the asked-for size into real canvas pixels. Each stamp blends the pattern or brush
 * colour into the canvas by brush strength times mask strength, or lowers alpha when erasing.
 * Subclasses override ShowCanvas to change what the material gets, and set CurrentCanvas
 * themselves when built through the protected constructor.
 */
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Paints brush strokes into a texture shown on a material. A stroke is the points given to
	/// Paint until PaintEnd; between two points stamps are added so that none lies further apart
	/// than the brush's PointMaxSpacing. The canvas is kept small (at most MaxCanvasSize pixels
	/// a side); brush sizes are in pixels of the size asked for.
	/// </summary>
	public class TallenorPaintKit
	{
		protected const int MaxCanvasSize = 128;

		protected readonly Material m_Material;
		protected readonly string m_TextureProperty;
		private readonly float m_PixelScale;
		private Vector2 m_LastPoint;
		private bool m_InStroke;

		public TallenorPaintKit(Material material, string textureProperty) : this(material, textureProperty, MaxCanvasSize)
		{
			// Starts from a white 128 canvas holding a copy of the material's current texture when
			// that is a Texture2D.
			CurrentCanvas = CreateCanvas(MaxCanvasSize, MaxCanvasSize, Color.white);
			Texture current = material.GetTexture(textureProperty);
			if (current is Texture2D)
			{
				CopyInto((Texture2D)current, CurrentCanvas);
			}
			ShowCanvas();
		}

		protected TallenorPaintKit(Material material, string textureProperty, int requestedSize)
		{
			m_Material = material;
			m_TextureProperty = textureProperty;
			// E.g. asked-for 512 gives 128/512 = 0.25; any size up to 128 gives 1.
			m_PixelScale = (float)Mathf.Min(requestedSize, MaxCanvasSize) / requestedSize;
		}

		public TallenorMakeupBrush CurrentBrush { get; set; }

		public TallenorMakeupPattern CurrentPattern { get; set; }

		public TallenorMakeupMask CurrentPaintMask { get; set; }

		public bool IsEraseMode { get; set; }

		protected Texture2D CurrentCanvas { get; set; }

		/// <summary>
		/// Paints at a texture position (0..1 each way).
		/// </summary>
		public void Paint(Vector2 uv)
		{
			if (CurrentBrush == null)
			{
				return;
			}
			// E.g. uv (0.5, 0.25) on a 128 canvas is pixel (64, 32).
			Vector2 point = new Vector2(uv.x * CurrentCanvas.width, uv.y * CurrentCanvas.height);
			if (m_InStroke)
			{
				Vector2 spacing = CurrentBrush.PointMaxSpacing * m_PixelScale;
				// At least one pixel, so a tiny brush cannot make the step zero.
				float step = Mathf.Max(1f, Mathf.Min(spacing.x, spacing.y));
				// Worked: brush 32 has spacing 8, scaled by 0.25 to 2; points 10 pixels apart give
				// 5 steps, stamps at 2, 4, 6 and 8, then the end point at 10.
				int steps = Mathf.CeilToInt(Vector2.Distance(m_LastPoint, point) / step);
				for (int i = 1; i < steps; i++)
				{
					Stamp(Vector2.Lerp(m_LastPoint, point, (float)i / steps));
				}
			}
			Stamp(point);
			m_LastPoint = point;
			m_InStroke = true;
			// Apply runs once per call, after all stamps of the segment.
			CurrentCanvas.Apply();
			ShowCanvas();
		}

		public void PaintEnd()
		{
			m_InStroke = false;
		}

		/// <summary>
		/// Starts the canvas again from texture and shows it on material.
		/// </summary>
		public void ResetTexture(Material material, Texture2D texture)
		{
			// Shows the copy on the given material rather than m_Material, and skips ShowCanvas.
			CopyInto(texture, CurrentCanvas);
			material.SetTexture(m_TextureProperty, CurrentCanvas);
		}

		protected virtual void ShowCanvas()
		{
			m_Material.SetTexture(m_TextureProperty, CurrentCanvas);
		}

		protected static Texture2D CreateCanvas(int width, int height, Color color)
		{
			return TallenorTexture.CreateColorTexture(Mathf.Min(width, MaxCanvasSize), Mathf.Min(height, MaxCanvasSize), false, TextureFormat.ARGB32, color);
		}

		private static void CopyInto(Texture2D source, Texture2D canvas)
		{
			if (source.width <= 0 || source.height <= 0)
			{
				return;
			}
			for (int y = 0; y < canvas.height; y++)
			{
				for (int x = 0; x < canvas.width; x++)
				{
					// Nearest sampling by integer division; e.g. a 512 source on a 128 canvas
					// reads every fourth pixel.
					canvas.SetPixel(x, y, source.GetPixel(x * source.width / canvas.width, y * source.height / canvas.height));
				}
			}
			canvas.Apply();
		}

		private void Stamp(Vector2 centre)
		{
			// Brush size 32 becomes 8 canvas pixels at scale 0.25; never below one pixel.
			Vector2 size = CurrentBrush.Size * m_PixelScale;
			int width = Mathf.Max(1, Mathf.RoundToInt(size.x));
			int height = Mathf.Max(1, Mathf.RoundToInt(size.y));
			int left = Mathf.RoundToInt(centre.x - width * 0.5f);
			int bottom = Mathf.RoundToInt(centre.y - height * 0.5f);
			for (int by = 0; by < height; by++)
			{
				for (int bx = 0; bx < width; bx++)
				{
					int x = left + bx;
					int y = bottom + by;
					// Parts of the stamp past the canvas edge are skipped.
					if (x < 0 || y < 0 || x >= CurrentCanvas.width || y >= CurrentCanvas.height)
					{
						continue;
					}
					Vector2 brushUV = new Vector2((bx + 0.5f) / width, (by + 0.5f) / height);
					Vector2 canvasUV = new Vector2((float)x / CurrentCanvas.width, (float)y / CurrentCanvas.height);
					float strength = CurrentBrush.GetStrength(brushUV);
					if (CurrentPaintMask != null)
					{
						strength *= CurrentPaintMask.GetStrength(canvasUV);
					}
					if (strength <= 0f)
					{
						continue;
					}
					Color old = CurrentCanvas.GetPixel(x, y);
					if (IsEraseMode)
					{
						// Erasing only lowers alpha by the strength; colour stays.
						old.a *= 1f - strength;
						CurrentCanvas.SetPixel(x, y, old);
						continue;
					}
					Color paint = CurrentPattern != null ? CurrentPattern.GetColor(canvasUV, brushUV) : CurrentBrush.Color;
					// Blends toward the paint by strength times paint alpha; e.g. strength 0.5 and
					// alpha 0.5 move the pixel a quarter of the way.
					CurrentCanvas.SetPixel(x, y, Color.Lerp(old, paint, strength * paint.a));
				}
			}
		}
	}
}
