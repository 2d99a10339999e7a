/*
 * Executors are made on first use of a category and kept per category until Init. Paint kits are
 * kept per material and texture property, so categories landing on the same renderer and property
 * share one kit, each painting its own canvas layer chosen by paintLayerId. Init must run first:
 * without a body no executor is made and painting does nothing. The effect methods are empty hooks
 * for subclasses.
 */
using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Puts makeup on a role's face. SetCategoryData picks the category worked on, SetItemData
	/// its shade; each category's shade goes on through its own executor, on the body renderer
	/// of the category's paint layer. Every point painted dispatches the paint signal, the end of
	/// a stroke the paint-end signal.
	/// </summary>
	public class TallenorMakeupControl : GameView
	{
		private const string DefaultTextureProperty = "_MainTex";
		/// <summary>
		/// The canvas size asked for; the paint kit caps canvases at 128 pixels, so brush sizes
		/// given for 512 are scaled by 128/512 = 0.25.
		/// </summary>
		private const int CanvasSize = 512;

		[Inject]
		public ITallenorMakeupData makeupData { get; set; }

		[Inject]
		public TallenorMakeupPaintSignal paintSignal { get; set; }

		[Inject]
		public TallenorMakeupPaintEndSignal paintEndSignal { get; set; }


		protected TallenorMakeupCategoryData m_CurrCategoryData;
		protected TallenorMakeupItemData m_CurrItemData;
		protected TallenorMakeupExecutor m_CurrControlExecutor;

		private TallenorRoleBody m_Body;
		private bool m_InStroke;
		private readonly Dictionary<TallenorMakeupCategory, TallenorMakeupExecutor> m_Executors = new Dictionary<TallenorMakeupCategory, TallenorMakeupExecutor>();
		private readonly Dictionary<Material, Dictionary<string, TallenorMakeupPaintKit>> m_PaintKits = new Dictionary<Material, Dictionary<string, TallenorMakeupPaintKit>>();

		/// <summary>
		/// Drops the cached executors and kits, so a new body gets its own.
		/// </summary>
		public void Init(TallenorRoleBody body)
		{
			m_Body = body;
			m_Executors.Clear();
			m_PaintKits.Clear();
			m_CurrControlExecutor = null;
		}

		public void SetCategoryData(TallenorMakeupCategoryData categoryData)
		{
			m_CurrCategoryData = categoryData;
			m_CurrControlExecutor = GetExecutor(categoryData);
		}

		public void SetItemData(TallenorMakeupItemData itemData)
		{
			m_CurrItemData = itemData;
			// A shade from another category switches category first; e.g. a Lipstick shade while
			// Cheek is selected loads the Lipstick category data and its executor.
			if (m_CurrCategoryData == null || m_CurrCategoryData.Category != itemData.Category)
			{
				SetCategoryData(makeupData.GetCategoryData(itemData.Category));
			}
			// The executor is null when Init set no body or the category has no data; the shade is
			// then remembered but nothing is loaded.
			if (m_CurrControlExecutor != null)
			{
				m_CurrControlExecutor.SetItem(itemData);
			}
		}

		/// <summary>
		/// Takes every category's makeup off.
		/// </summary>
		public void Clear()
		{
			// Loops over a copy of the keys so an override of OnClear may change m_Executors
			// without breaking the loop; only categories that have had an executor are cleared.
			foreach (TallenorMakeupCategory category in new List<TallenorMakeupCategory>(m_Executors.Keys))
			{
				OnClear(category);
			}
		}

		public void Clear(TallenorMakeupCategory category)
		{
			OnClear(category);
		}

		/// <summary>
		/// Paints the current shade at a face texture position (0..1 each way).
		/// </summary>
		public void Paint(Vector2 uv)
		{
			if (m_CurrControlExecutor == null || m_CurrItemData == null)
			{
				return;
			}
			m_CurrControlExecutor.Paint(uv);
			// Set only after a real paint, so PaintEnd with no painted point returns early and
			// sends no end signal.
			m_InStroke = true;
			paintSignal.Dispatch(uv, m_CurrItemData.Category);
			PlayPaintEffect();
		}

		public void PaintEnd()
		{
			if (!m_InStroke)
			{
				return;
			}
			m_InStroke = false;
			if (m_CurrControlExecutor != null)
			{
				m_CurrControlExecutor.PaintEnd();
			}
			paintEndSignal.Dispatch(m_CurrItemData.Category);
			PlayPaintEndEffect();
			PlayFaceEffect();
		}

		protected virtual void OnClear(TallenorMakeupCategory category)
		{
			TallenorMakeupExecutor executor;
			if (m_Executors.TryGetValue(category, out executor))
			{
				executor.Clear();
			}
		}

		protected virtual void PlayFaceEffect()
		{
		}

		public virtual void PlayPaintEffect()
		{
		}

		public virtual void PlayPaintEndEffect()
		{
		}

		private TallenorMakeupExecutor GetExecutor(TallenorMakeupCategoryData categoryData)
		{
			if (m_Body == null || categoryData == null)
			{
				return null;
			}
			TallenorMakeupExecutor executor;
			if (!m_Executors.TryGetValue(categoryData.Category, out executor))
			{
				// Renderer.material gives this renderer its own material instance, so painting
				// does not reach other renderers sharing the asset.
				Material material = m_Body.GetRenderer(GetRendererID(categoryData.PaintLayer)).material;
				string property = makeupData.GetMaterialProperty(categoryData.PaintLayer);
				if (string.IsNullOrEmpty(property))
				{
					property = DefaultTextureProperty;
				}
				// Only brush-painted categories get a kit; texture-swap categories get null and
				// their executor sets the texture directly.
				TallenorMakeupPaintKit paintKit = categoryData.PaintData is TallenorMakeupCategoryPaintData_PaintTexture ? GetPaintKit(material, property) : null;
				executor = new TallenorMakeupExecutor(categoryData, material, property, paintKit);
				m_Executors.Add(categoryData.Category, executor);
			}
			return executor;
		}

		/// <summary>
		/// One kit per material and property, with a see-through white clear colour; two categories
		/// on the same renderer and property show together in its composited output.
		/// </summary>
		private TallenorMakeupPaintKit GetPaintKit(Material material, string property)
		{
			Dictionary<string, TallenorMakeupPaintKit> kits;
			if (!m_PaintKits.TryGetValue(material, out kits))
			{
				kits = new Dictionary<string, TallenorMakeupPaintKit>();
				m_PaintKits.Add(material, kits);
			}
			TallenorMakeupPaintKit kit;
			if (!kits.TryGetValue(property, out kit))
			{
				kit = new TallenorMakeupPaintKit(material, property, CanvasSize, CanvasSize, new Color(1f, 1f, 1f, 0f));
				kits.Add(property, kit);
			}
			return kit;
		}

		/// <summary>
		/// Head, Head_Layer1 and Head_Layer2 all go on the head renderer.
		/// </summary>
		private static TallenorRoleRendererID GetRendererID(TallenorMakeupPaintLayer layer)
		{
			switch (layer)
			{
				case TallenorMakeupPaintLayer.Eye:
					return TallenorRoleRendererID.EyeBall;
				case TallenorMakeupPaintLayer.EyeBrow:
					return TallenorRoleRendererID.EyeBrow;
				case TallenorMakeupPaintLayer.EyeLash:
					return TallenorRoleRendererID.Eyelash;
				default:
					return TallenorRoleRendererID.Head;
			}
		}
	}
}
