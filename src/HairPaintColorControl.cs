using UnityEngine;
using ZenmeNia;

/// <summary>
/// Paints the picked hair colour onto the hair mesh where the finger drags.
/// </summary>
public class HairPaintColorControl : MonoBehaviour
{
    private TallenorMakeupPaintKit m_PaintKit;
    private HairPaintingData m_PaintData;
    private MeshCollider m_Collider;
    private float m_BrushSize = 100f;

    public TallenorMakeupPaintKit PaintKit
    {
        get { return m_PaintKit; }
    }

    public float BrushSize
    {
        set
        {
            m_BrushSize = value;
            if (m_PaintKit != null && m_PaintKit.CurrentBrush != null)
            {
                m_PaintKit.CurrentBrush.SetSize(m_BrushSize);
            }
        }
    }

    /// <summary>
    /// Starts a paint kit on the hair mesh; texIndex is the hair style, whose mask limits the paint
    /// to the hair.
    /// </summary>
    public void Init(SkinnedMeshRenderer hairRenderer, int texIndex)
    {
        m_PaintKit = new TallenorMakeupPaintKit(hairRenderer.gameObject);
        m_PaintKit.IsEraseMode = false;
        var mask = Resources.Load<Texture2D>(string.Format("hair/mask/hair_mask_{0:D3}", texIndex));
        m_PaintKit.CurrentPaintMask = new TallenorMakeupMask(mask != null ? mask : Texture2D.whiteTexture);
        m_PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture);
        m_PaintKit.CurrentBrush.SetSize(m_BrushSize);

        m_Collider = hairRenderer.GetComponent<MeshCollider>();
        if (m_Collider == null)
        {
            m_Collider = hairRenderer.gameObject.AddComponent<MeshCollider>();
            m_Collider.sharedMesh = hairRenderer.sharedMesh;
        }
        if (m_PaintData != null)
        {
            SetPaintData(m_PaintData);
        }
    }

    public void SetPaintData(HairPaintingData data)
    {
        m_PaintData = data;
        if (m_PaintKit != null && data != null)
        {
            m_PaintKit.CurrentPattern = new TallenorMakeupPattern(data.Texture, TallenorMakeupPattern.FillMode.CanvasArea);
        }
    }

    /// <summary>
    /// Paints at a screen position if it hits the hair; a finger that does not move (speed 0)
    /// paints nothing. Returns whether paint was laid.
    /// </summary>
    public bool Paint(Vector2 screenPos, float speed)
    {
        if (m_PaintKit == null || m_PaintData == null || speed <= 0f)
        {
            return false;
        }
        RaycastHit hit = CCCollider.GetColliderHit(m_Collider, screenPos);
        if (hit.collider == null)
        {
            m_PaintKit.PaintEnd();
            return false;
        }
        m_PaintKit.Paint(hit.textureCoord);
        return true;
    }

    public void PaintEnd()
    {
        if (m_PaintKit != null)
        {
            m_PaintKit.PaintEnd();
        }
    }
}
