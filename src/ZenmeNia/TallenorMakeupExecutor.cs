using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Puts the current shade of one makeup category on a face material: a texture swap for
	/// PaintDirect categories, brush painting on the category's canvas layer otherwise.
	/// </summary>
	public class TallenorMakeupExecutor
	{
		private readonly TallenorMakeupCategoryData m_CategoryData;
		private readonly Material m_Material;
		private readonly string m_TextureProperty;
		private readonly TallenorMakeupPaintKit m_PaintKit;
		private readonly Texture m_OriginalTexture;
		private Texture2D m_ItemTexture;

		public TallenorMakeupExecutor(TallenorMakeupCategoryData categoryData, Material material, string textureProperty, TallenorMakeupPaintKit paintKit)
		{
			m_CategoryData = categoryData;
			m_Material = material;
			m_TextureProperty = textureProperty;
			m_PaintKit = paintKit;
			m_OriginalTexture = material.GetTexture(textureProperty);
		}

		public void SetItem(TallenorMakeupItemData itemData)
		{
			m_ItemTexture = Resources.Load<Texture2D>(itemData.m_TexturePath);
		}

		/// <summary>
		/// Puts the whole shade on at once.
		/// </summary>
		public void PaintDirectly()
		{
			if (m_ItemTexture == null)
			{
				return;
			}
			if (!SelectLayer())
			{
				m_Material.SetTexture(m_TextureProperty, m_ItemTexture);
				return;
			}
			m_PaintKit.ResetCurrentLayer();
			m_PaintKit.CurrentBrush = new TallenorMakeupBrush(null, new Vector2(1024f, 1024f), Color.white);
			m_PaintKit.Paint(new Vector2(0.5f, 0.5f));
			m_PaintKit.PaintEnd();
		}

		/// <summary>
		/// Paints the shade at a face texture position (0..1 each way).
		/// </summary>
		public void Paint(Vector2 uv)
		{
			if (m_ItemTexture == null || !SelectLayer())
			{
				PaintDirectly();
				return;
			}
			m_PaintKit.Paint(uv);
		}

		public void PaintEnd()
		{
			if (m_PaintKit != null)
			{
				m_PaintKit.PaintEnd();
			}
		}

		public void Clear()
		{
			if (!SelectLayer())
			{
				m_Material.SetTexture(m_TextureProperty, m_OriginalTexture);
				return;
			}
			m_PaintKit.ResetCurrentLayer();
		}

		/// <summary>
		/// Readies the paint kit to paint the shade on the category's canvas layer; false for a category
		/// whose shades swap the texture instead.
		/// </summary>
		private bool SelectLayer()
		{
			TallenorMakeupCategoryPaintData_PaintTexture paintData = m_CategoryData.PaintData as TallenorMakeupCategoryPaintData_PaintTexture;
			if (paintData == null)
			{
				return false;
			}
			m_PaintKit.SetCurrentCanvasLayer(paintData.paintLayerId);
			m_PaintKit.CurrentBrush = new TallenorMakeupBrush(Resources.Load<Texture2D>(paintData.paintBrushPath), paintData.BrushSize, Color.white);
			m_PaintKit.CurrentPattern = new TallenorMakeupPattern(m_ItemTexture, TallenorMakeupPattern.FillMode.CanvasArea);
			m_PaintKit.CurrentPaintMask = string.IsNullOrEmpty(paintData.paintMaskPath) ? null : new TallenorMakeupMask(Resources.Load<Texture2D>(paintData.paintMaskPath));
			m_PaintKit.IsEraseMode = false;
			return true;
		}
	}
}
