/*
 * Keeps the nail items on a character's hand (shapes, patterns, rhinestones, rings, bracelets) as
 * NailItemTag objects grouped by category, and applies each change to the scene. Awake collects
 * child tags. InitCollider wires a NailColliderControl. InitPaintDict builds a paint kit per shape
 * from its base material, and SetHandState, Paint and RemovePolish then work through those kits.
 * Each finger keeps at most one tag per category, because AddItem first removes and destroys any
 * tag with the same category and index. A pattern or rhinestone is shown as material slot 1 or 2
 * on the shape's renderer, with slot 0 as the paintable base.
 */
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine;
using TabTale;

public class CCNailControl : MonoBehaviour
{
    public Texture2D m_BrushTexture;

    /// <summary>
    /// Category to the tags currently worn; filled in Awake, kept by AddItem and RemoveItem, and
    /// read by the collider control when it builds collider tags.
    /// </summary>
    public Dictionary<NailCategory, List<NailItemTag>> m_NailTagDict;
    protected NailColliderControl m_ColliderControl;
    public NailColliderControl ColliderControl
    {
        get
        {
            return m_ColliderControl;
        }
    }

    /// <summary>
    /// Role given to InitCharacter; the Set methods call SetModified on it, so it must be assigned
    /// before any of them runs.
    /// </summary>
    private NailRoleEntity m_Role;
    /// <summary>
    /// Last state passed to SetHandState.
    /// </summary>
    public NailHandState m_HandState;
    /// <summary>
    /// One paint kit per shape, keyed by finger index; null until InitPaintDict runs.
    /// </summary>
    private Dictionary<int, TallenorPaintKit> m_PaintDict;
    /// <summary>
    /// Pattern built by SetPaintPattern and handed to every kit that Paint touches.
    /// </summary>
    private TallenorMakeupPattern m_Parttern;

    public List<string> nailHistory = new List<string>();


    /// <summary>
    /// Resets fingers 1 to 5 to shape texture 1 without copying old materials, strips the pattern
    /// and both rings, and removes bracelet 1. It then clears the modified flag, because SetShape
    /// sets it and this reset should not count as a user change.
    /// </summary>
    public void InitCharacter(NailRoleEntity role)
    {
        m_Role = role;
        for (int i = 1; i <= 5; ++i)        
        {
            SetShape(i, 1, false);
            RemovePattern(i);
            RemoveRing(i);
        }
        RemoveItem(NailCategory.Bracelets, 1);
        m_Role.SetModified(false);
    }

    /// <summary>
    /// Resizes every kit's brush for the hand pose. Close gives size 30 with spacing 15, and Open
    /// gives size 15 with spacing 7. Any other state leaves the values from InitPaintDict (60,
    /// spacing 30). Expects InitPaintDict to have run, since it walks m_PaintDict.
    /// </summary>
    public void SetHandState(NailHandState state)
    {
        this.m_HandState = state;

        if (m_HandState == NailHandState.Close)
        {
            foreach (KeyValuePair<int, TallenorPaintKit> kv in m_PaintDict)
            {
                TallenorMakeupBrush brush = kv.Value.CurrentBrush;
                brush.Size = new Vector2(30, 30);
    
                brush.PointMaxSpacing = new Vector2(15,15);
            }
        }
        else if (m_HandState == NailHandState.Open)
        {
            foreach(KeyValuePair<int,TallenorPaintKit> kv in m_PaintDict)
            {
                TallenorMakeupBrush brush = kv.Value.CurrentBrush;
                brush.Size = new Vector2(15, 15);
                brush.PointMaxSpacing = new Vector2(7, 7);
            }
        }
    }
  
    /// <summary>
    /// Reuses a NailColliderControl already on this object or adds one, then hands it this control
    /// and the bone root. This must come before InitColliderDict, which reads both.
    /// </summary>
    public void InitCollider(Transform boneRoot)
    {
        m_ColliderControl = GetComponent<NailColliderControl>();
        if (m_ColliderControl == null)
        {
            m_ColliderControl = gameObject.AddComponent<NailColliderControl>();
        }
        m_ColliderControl.SetNailControl(this, boneRoot);
    }

    /// <summary>
    /// Collects tags already under this object. Because AddItem keeps one tag per category and
    /// finger, a later child with the same pair destroys the earlier one.
    /// </summary>
    private void Awake()
    {
        m_NailTagDict = new Dictionary<NailCategory, List<NailItemTag>>();
        NailItemTag[] items = GetComponentsInChildren<NailItemTag>();
        foreach (NailItemTag item in items)
        {
            AddItem(item);
        }
    }

    /// <summary>
    /// Replace rule: the old tag with the same category and index is destroyed before the new one
    /// is listed, so a slot never holds two. Example: AddItem with a Shape tag for finger 3
    /// destroys the existing Shape 3 object first.
    /// </summary>
    public void AddItem(NailItemTag tag)
    {
        RemoveItem(tag.category, tag.index);
        if (!m_NailTagDict.ContainsKey(tag.category))
        {
            m_NailTagDict.Add(tag.category, new List<NailItemTag>());
        }
        m_NailTagDict[tag.category].Add(tag);
    }

    /// <summary>
    /// 删除指定种类的指甲皮件资源
    /// ex:删除涂色
    /// </summary>
    /// <param name="category">NailCategory指甲皮件分类</param>
    public void RemoveItem(NailCategory category, int fingerIndex)
    {
        if (!m_NailTagDict.ContainsKey(category))
            return;
        List<NailItemTag> items = m_NailTagDict[category];
        NailItemTag item_del = null;
        foreach (NailItemTag item in items)
        {
            if (item.category == category && item.index == fingerIndex)
            {
                item_del = item;
                break;
            }
        }
        if (item_del != null)
        {
            // The tag is unlisted and its GameObject destroyed, so callers must not keep using it.
            items.Remove(item_del);
            Destroy(item_del.gameObject);
        }
    }

    /// <summary>
    /// Returns the first tag of the category with that finger index, or null when either is absent.
    /// </summary>
    public NailItemTag GetItem(NailCategory category, int finger_index)
    {
        if (!m_NailTagDict.ContainsKey(category))
            return null;
        List<NailItemTag> items = m_NailTagDict[category];
        foreach (NailItemTag item in items)
        {
            if (item.index == finger_index)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new array, so callers may add or remove items while walking it. Returns null when
    /// the category was never added.
    /// </summary>
    public NailItemTag[] GetItems(NailCategory category)
    {
        if (!m_NailTagDict.ContainsKey(category))
            return null;
        List<NailItemTag> items = m_NailTagDict[category];
        return items.ToArray();
    }

    /// <summary>
    /// set pattern to finger
    /// first clear rhinestone 
    /// then set new texture
    /// </summary>
    /// <param name="finger_index">master hold hand index</param>
    /// <param name="texture_index">pre define texture sequence index</param>
    public void SetPattern(int finger_index, int texture_index)
    {
        // Pattern and rhinestone exclude each other. The rhinestone collider's remembered texture
        // is reset so the same rhinestone counts as new next time, and the rhinestone slot is
        // dropped.
        m_ColliderControl.ClearNailTextureIndex(NailCategory.Rhinestone, finger_index);      
        RemoveRhinestone(finger_index);
        // The tag object records the choice; the visible pattern is the material built below.
        NailItemTag patternTag = NailItemTag.CreateItemTag(NailCategory.Pattern, finger_index, texture_index, this.transform);
        AddItem(patternTag);

        NailItemTag shafeTag = GetItem(NailCategory.Shape, finger_index);
        if (shafeTag == null) return;
        SkinnedMeshRenderer rend = shafeTag.GetComponentInChildren<SkinnedMeshRenderer>();

        // Slot 1 gets a copy of the base material carrying the pattern texture, so the base in
        // slot 0, which holds the paint, is left alone.
        Material rawMat = rend.materials[0];
        Material newMat = new Material(rawMat);
        Texture2D tex = Resources.Load<Texture2D>(NailCategory.Pattern.GetTexturePath( texture_index));
        newMat.SetTexture("_MainTex", tex);
        newMat.name = NailCategory.Pattern.GetRVKey(texture_index);
        // Resulting layout is [base, pattern, rhinestone]. Slot 2 is kept only when the renderer
        // already has three slots; otherwise it stays null.
        Material[] mats = new Material[3];
        mats[0] = rawMat;
        mats[1] = newMat;
        if(rend.materials.Length == 3)
        {
            mats[2] = rend.materials[2];
        }
        rend.materials = mats;
        m_Role.SetModified(true);
    }

    /// <summary>
    /// Drops the pattern tag and rebuilds the shape's materials as [base, null, slot 2 if three
    /// slots existed]. Does not flag the role as modified.
    /// </summary>
    public void RemovePattern(int finger_index)
    {
        RemoveItem(NailCategory.Pattern, finger_index);
        NailItemTag tag = GetItem(NailCategory.Shape, finger_index);
        if (tag == null) return;

        SkinnedMeshRenderer rend = tag.GetComponentInChildren<SkinnedMeshRenderer>();
        Material[] mats = new Material[3];
        mats[0] = rend.materials[0];
        if(rend.materials.Length == 3)
        {
            mats[2] = rend.materials[2];
        }
        rend.materials = mats;
    }

    /// <summary>
    /// 设置水钻
    /// </summary>
    public void SetRhinestone(int finger_index, int texture_index)
    {
        // Mirror of SetPattern: clears the pattern collider's remembered texture and removes the
        // pattern before adding the rhinestone.
        m_ColliderControl.ClearNailTextureIndex(NailCategory.Pattern, finger_index);
        RemovePattern(finger_index);
        NailItemTag rhinestoneTag = NailItemTag.CreateItemTag(NailCategory.Rhinestone, finger_index, texture_index, this.transform);
        AddItem(rhinestoneTag);

        NailItemTag tag = GetItem(NailCategory.Shape, finger_index);
        if (tag == null) return;
        SkinnedMeshRenderer rend = tag.GetComponentInChildren<SkinnedMeshRenderer>();

        Material rawMat = rend.materials[0];
        Material newMat = new Material(rawMat);
        Texture2D tex = Resources.Load<Texture2D>(NailCategory.Rhinestone.GetTexturePath( texture_index));
        newMat.SetTexture("_MainTex", tex);
        newMat.name = NailCategory.Pattern.GetRVKey( texture_index);
        // Layout is [base, existing slot 1 if any, rhinestone]; after RemovePattern, slot 1 is
        // null.
        Material[] mats = new Material[3];
        mats[0] = rawMat;
        if (rend.materials.Length >= 2)
        {
            mats[1] = rend.materials[1];
        }
        mats[2] = newMat;
        rend.materials = mats;
        m_Role.SetModified(true);
    }

    /// <summary>
    /// Drops the rhinestone tag and keeps [base, slot 1], leaving slot 2 null.
    /// </summary>
    public void RemoveRhinestone(int finger_index)
    {
        RemoveItem(NailCategory.Rhinestone, finger_index);
        NailItemTag tag = GetItem(NailCategory.Shape, finger_index);
        if (tag == null) return;

        SkinnedMeshRenderer rend = tag.GetComponentInChildren<SkinnedMeshRenderer>();
        Material[] mats = new Material[3];
        mats[0] = rend.materials[0];
        if (rend.materials.Length >= 2)
        {
            mats[1] = rend.materials[1];
        }
        rend.materials = mats;
    }

    /// <summary>
    /// Builds one paint kit per current shape tag, keyed by finger index, painting into the
    /// _MainTex of that shape's base material. Each kit gets the nail brush at size 60 with spacing
    /// 30 and a white mask over the whole texture. Dictionary.Add relies on AddItem having kept
    /// finger indices unique.
    /// </summary>
    public void InitPaintDict()
    {
        ClearPaintData();
        m_PaintDict = new Dictionary<int, TallenorPaintKit>();
        List<NailItemTag> shapeItems = m_NailTagDict[NailCategory.Shape];
        foreach (NailItemTag tag in shapeItems)
        {
            SkinnedMeshRenderer rend = tag.transform.GetComponentInChildren<SkinnedMeshRenderer>();
            Material mat = rend.materials[0];
            TallenorPaintKit paintKit = new TallenorPaintKit(mat, "_MainTex");
            m_PaintDict.Add(tag.index, paintKit);

            paintKit.CurrentBrush = new TallenorMakeupBrush(Resources.Load<Texture2D>("brush/nail_brush")); ;
            paintKit.CurrentBrush.Size = new Vector2(60, 60);
            paintKit.CurrentBrush.PointMaxSpacing = new Vector2(30, 30);
            paintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        }
    }

    /// <summary>
    /// Null for a finger with no kit.
    /// </summary>
    public TallenorPaintKit GetPaintKit(int index)
    {
        if (m_PaintDict.ContainsKey(index))
        {
            return m_PaintDict[index];
        }
        return null;
    }

    /// <summary>
    /// Does nothing before the first InitPaintDict.
    /// </summary>
    public void ClearPaintData()
    {
        if (m_PaintDict == null)
            return;
        m_PaintDict.Clear();
    }

    /// <summary>
    /// Loads the category's texture, wraps it as a pattern filling the canvas area, and releases
    /// the loaded asset right after. Paint applies the resulting m_Parttern.
    /// </summary>
    public void SetPaintPattern(NailCategory category, int texture_index)
    {
        Texture2D tex = Resources.Load<Texture2D>(category.GetTexturePath( texture_index));
        m_Parttern = new TallenorMakeupPattern(tex, TallenorMakeupPattern.FillMode.CanvasArea);
        Resources.UnloadAsset(tex);
    }

    /// <summary>
    /// Raycasts the screen point against each shape's mesh collider and paints every nail hit at
    /// the hit UV with the current pattern, in draw mode. Each hit marks the nail patterned (which
    /// RemovePolish checks), calls onPaint and flags the role, so onPaint may fire more than once
    /// per call. Needs InitPaintDict and SetPaintPattern first.
    /// </summary>
    public void Paint(Vector3 screenPos, System.Action onPaint)
    {
        NailItemTag[] shapeTags = GetItems(NailCategory.Shape);
        foreach (NailItemTag tag in shapeTags)
        {
            MeshCollider targetCollider = m_HandState == NailHandState.Close ? tag.ItemMeshCollider_01 : tag.ItemMeshCollider_01;
            RaycastHit hit = CCCollider.GetColliderHit(targetCollider, screenPos);
            if (hit.collider == null)
                continue;
            TallenorPaintKit paintKit = GetPaintKit(tag.index);
            paintKit.IsEraseMode = false;
            paintKit.CurrentPattern = m_Parttern;
            paintKit.Paint(hit.textureCoord);
            tag.IsPatterned = true;
            if (onPaint != null)
            {
                onPaint();
            }
            m_Role.SetModified(true);
        }
    }

    /// <summary>
    /// Only patterned nails are tested. Each one under the point is reset and reported by its
    /// finger index.
    /// </summary>
    public void RemovePolish(Vector3 screenPos, System.Action<int> onRemove)
    {
        NailItemTag[] shapeTags = GetItems(NailCategory.Shape);
        foreach (NailItemTag tag in shapeTags)
        {
            if (!tag.IsPatterned) continue;
            MeshCollider targetCollider = m_HandState == NailHandState.Close ? tag.ItemMeshCollider_01 : tag.ItemMeshCollider_01;
            RaycastHit hit = CCCollider.GetColliderHit(targetCollider, screenPos);
            if (hit.collider == null) continue;

            RemoveItemPolish(tag);

            if(onRemove != null)
            {
                onRemove(tag.index);
            }
        }
    }

    /// <summary>
    /// The guard keeps a nail from being reset twice. The reset writes polish texture 1 back onto
    /// the base material through the kit, then releases the loaded texture.
    /// </summary>
    private void RemoveItemPolish(NailItemTag item)
    {
        if (!item.IsPatterned) return;
        item.IsPatterned = false;
        TallenorPaintKit paintKit = GetPaintKit(item.index);
        Texture2D tex = Resources.Load<Texture2D>(NailCategory.Polish.GetTexturePath( 1));
        SkinnedMeshRenderer rend = item.transform.GetComponentInChildren<SkinnedMeshRenderer>();
        paintKit.ResetTexture(rend.materials[0], tex);
        Resources.UnloadAsset(tex);
    }
        
    /// <summary>
    /// 设置戒指
    /// 左手为finger_index，右手为finger_index + 5
    /// </summary>
    public void SetRing(int finger_index, int texture_index)
    {
        // 佩戴戒指
        int l = finger_index;
        // Example: finger 2 uses ring roots 2 and 7, the second and seventh entries of the
        // collider control's ring list.
        int r = finger_index + 5;
        Transform l_rootRingTrf = m_ColliderControl.GetRingRoot(l);
        Transform r_rootRingTrf = m_ColliderControl.GetRingRoot(r);
        NailItemTag l_ringTag = NailItemTag.CreateItemTag(NailCategory.Ring, l, texture_index, l_rootRingTrf);
        NailItemTag r_ringTag = NailItemTag.CreateItemTag(NailCategory.Ring, r, texture_index, r_rootRingTrf);
        // AddItem replaces any ring already on either finger.
        AddItem(l_ringTag);
        AddItem(r_ringTag);
        m_Role.SetModified(true);
    }

    /// <summary>
    /// Removes both hands' rings, following SetRing's index pairing.
    /// </summary>
    public void RemoveRing(int finger_index)
    {
        RemoveItem(NailCategory.Ring, finger_index);
        RemoveItem(NailCategory.Ring, finger_index + 5);
    }

    /// <summary>
    /// Replaces a finger's shape model. With copyMat, the new model takes the old one's materials
    /// and IsPatterned flag, so paint, pattern and rhinestone survive the swap. The copy must
    /// happen before AddItem, which destroys the old shape. The model is bound to the character's
    /// bones before it is listed.
    /// </summary>
    public void SetShape(int finger_index, int texture_index, bool copyMat = true)
    {
        NailItemTag tag = NailItemTag.CreateItemTag(NailCategory.Shape, finger_index, texture_index, this.transform);
        if (copyMat)
        {
            NailItemTag rawItem = GetItem(NailCategory.Shape, finger_index);
            if (rawItem != null)
            {
                tag.IsPatterned = rawItem.IsPatterned;

                Material[] rawMats = rawItem.GetComponentInChildren<SkinnedMeshRenderer>().materials;
                Transform newTrf = tag.transform;
                SkinnedMeshRenderer newRend = newTrf.GetComponentInChildren<SkinnedMeshRenderer>();

                newRend.materials = rawMats;
            }
        }
        m_Role.role.Dress.RebindModelBone(tag.gameObject);
        AddItem(tag);
        
        m_Role.SetModified(true);
    }

    /// <summary>
    /// AddItem replaces the old bracelet with the same index, then the new model is bound to the
    /// character's bones.
    /// </summary>
    public void SetAccessory(int finger_index, int texture_index)
    {
        NailItemTag itemTag = NailItemTag.CreateItemTag(NailCategory.Bracelets, finger_index, texture_index, this.transform);
        AddItem(itemTag);
        m_Role.role.Dress.RebindModelBone(itemTag.gameObject);
        m_Role.SetModified(true);
    }

    /// <summary>
    /// Re-bakes each shape's mesh collider from its current skinned pose, so the raycasts in Paint
    /// and RemovePolish match the posed hand.
    /// </summary>
    public void UpdateCollider()
    {
        List<NailItemTag> shapeTags = m_NailTagDict[NailCategory.Shape];
        foreach (NailItemTag tag in shapeTags)
        {
            tag.InitMeshCollider();
        }
    }
}
