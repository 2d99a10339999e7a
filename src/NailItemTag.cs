/*
 * Marks a GameObject as one nail item (category, finger index, texture index) and creates such
 * items from model paths. Shape items also build a mesh collider from their baked skinned mesh for
 * UV raycasts. Other tags use a plain collider for screen-point tests.
 */
using UnityEngine;
using ZenmeNia;

public class NailItemTag : MonoBehaviour
{
    public NailCategory category;
    public int index;
    public int texture_index;
    private Collider m_collider;
    [SerializeField]
    private MeshCollider m_MeshCollider_01;
    [HideInInspector]
    public bool IsPatterned;
    public MeshCollider ItemMeshCollider_01
    {
        get
        {
            return m_MeshCollider_01;
        }
    }

    /// <summary>
    /// Loads the model for the category, finger and texture. If loading yields nothing, an empty
    /// object named by category and finger is used instead, so a tag is always returned. The object
    /// is placed at the parent's origin with zero rotation, and rings are scaled to 0.8.
    /// </summary>
    public static NailItemTag CreateItemTag(NailCategory category, int fingerIndex, int texture_index, Transform parent)
    {
        string path = category.GetModelPath(fingerIndex, texture_index);
        GameObject go = TallenorLoad.Instantiate(path, parent, TallenorLoad.TransStayOption.Non);
        if (go == null)
        {
            go = new GameObject();
            go.name = category.GetRVKey(fingerIndex);
        }
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        if (category == NailCategory.Ring)
            go.transform.localScale = Vector3.one * 0.8f;
        NailItemTag itemTag = go.AddComponent<NailItemTag>();
        itemTag.category = category;
        itemTag.index = fingerIndex;
        itemTag.texture_index = texture_index;
        return itemTag;
    }

    /// <summary>
    /// Bare pattern tag with no model; its local position and rotation are not reset.
    /// </summary>
    public static NailItemTag CreatePattern(int fingerIndex, int texture_index, Transform parent)
    {
        GameObject go = new GameObject();
        go.transform.parent = parent;
        NailItemTag itemTag = go.AddComponent<NailItemTag>();
        itemTag.category = NailCategory.Pattern;
        itemTag.index = fingerIndex;
        itemTag.texture_index = texture_index;

        return itemTag;

    }

    /// <summary>
    /// Caches the first collider on this object or its children. Tags made by AddColliderTag
    /// already have their sphere when this runs.
    /// </summary>
    private void Awake()
    {
        m_collider = GetComponentInChildren<Collider>();
    }

    private void Start()
    {
        InitMeshCollider();
    }

    /// <summary>
    /// Applies to Shape tags only. Adds a MeshCollider beside the skinned renderer if none is set,
    /// then bakes the current pose into a new Mesh for it, so it must be rerun after the hand moves
    /// (UpdateCollider does this).
    /// </summary>
    public void InitMeshCollider()
    {
        if (category != NailCategory.Shape)
            return;
        SkinnedMeshRenderer renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (m_MeshCollider_01 == null && renderer != null)
        {
            m_MeshCollider_01 = renderer.gameObject.AddComponent<MeshCollider>();
        }
        if (m_MeshCollider_01 != null)
        {
            Mesh bakedMesh = new Mesh();
            renderer.BakeMesh(bakedMesh);
            m_MeshCollider_01.sharedMesh = bakedMesh;
        }
    }

    /// <summary>
    /// Falls back to a collider on this object alone when the cache is empty; with no collider, the
    /// tag never counts as touched.
    /// </summary>
    public bool GetTouchEnable(Vector3 position)
    {
        if (m_collider == null)
        {
            m_collider = GetComponent<Collider>();
            if (m_collider == null)
            {
                return false;
            }
        }
        return CCCollider.GetHitEnable(m_collider, position);
    }

    public string GetIconPath()
    {
        return category.GetItemSpritePath( index);
    }

    public string GetToolPath()
    {
        return category.GetItemToolPath(index);
    }
}
