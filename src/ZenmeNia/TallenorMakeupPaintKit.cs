/*
 * Layer canvases are made when first selected and kept in a SortedDictionary, so compositing runs
 * from the lowest id up. Layer 0 exists from construction, so CurrentCanvas is never null. Each
 * ShowCanvas, which follows every painted point, recomposites every output pixel over all layers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A paint kit with canvas layers. Each layer is painted on its own; the material shows them
	/// laid over one another in layer order, the lowest over the clear colour.
	/// </summary>
	public class TallenorMakeupPaintKit : TallenorPaintKit
	{
		private const string MainTextureProperty = "_MainTex";

		private readonly int m_Width;
		private readonly int m_Height;
		private readonly Color m_ClearColor;
		/// <summary>What an empty layer holds: the clear colour, see-through.</summary>
		private readonly Color m_EmptyLayerColor;
		private readonly SortedDictionary<int, Texture2D> m_Layers = new SortedDictionary<int, Texture2D>();
		private readonly Texture2D m_Output;

		public TallenorMakeupPaintKit(GameObject target) : this(target.GetComponent<Renderer>().material, MainTextureProperty, MaxCanvasSize, MaxCanvasSize, new Color(1f, 1f, 1f, 0f))
		{
		}

		public TallenorMakeupPaintKit(Material material, string textureProperty, int width, int height, Color clearColor) : base(material, textureProperty, Mathf.Max(width, height))
		{
			m_Width = width;
			m_Height = height;
			m_ClearColor = clearColor;
			m_EmptyLayerColor = new Color(clearColor.r, clearColor.g, clearColor.b, 0f);
			m_Output = CreateCanvas(width, height, clearColor);
			SetCurrentCanvasLayer(0);
		}

		public void SetCurrentCanvasLayer(int layer)
		{
			Texture2D canvas;
			if (!m_Layers.TryGetValue(layer, out canvas))
			{
				canvas = CreateCanvas(m_Width, m_Height, m_EmptyLayerColor);
				m_Layers.Add(layer, canvas);
			}
			CurrentCanvas = canvas;
			// Ends any stroke, so the next point on the new layer is not joined to the last point
			// on the old one.
			PaintEnd();
		}

		public void ResetCurrentLayer()
		{
			TallenorTexture.Fill(CurrentCanvas, m_EmptyLayerColor);
			ShowCanvas();
		}

		public void CleanTexture()
		{
			foreach (Texture2D layer in m_Layers.Values)
			{
				TallenorTexture.Fill(layer, m_EmptyLayerColor);
			}
			ShowCanvas();
		}

		protected override void ShowCanvas()
		{
			// The output and each layer come from CreateCanvas with the same size, so x and y
			// index them alike.
			for (int y = 0; y < m_Output.height; y++)
			{
				for (int x = 0; x < m_Output.width; x++)
				{
					Color colour = m_ClearColor;
					foreach (Texture2D layer in m_Layers.Values)
					{
						Color top = layer.GetPixel(x, y);
						// Each layer blends in by its alpha and the larger alpha is kept; e.g.
						// clear (1,1,1,0) under a layer pixel (1,0,0,0.5) gives (1,0.5,0.5,0.25).
						colour = Color.Lerp(colour, new Color(top.r, top.g, top.b, Mathf.Max(colour.a, top.a)), top.a);
					}
					m_Output.SetPixel(x, y, colour);
				}
			}
			m_Output.Apply();
			m_Material.SetTexture(m_TextureProperty, m_Output);
		}
	}
}
