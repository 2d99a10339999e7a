/*
 * Creates small sphere colliders on the rig's nail bones, ring nodes and bracelet node, each
 * carrying a NailItemTag with a category and finger index, and reports which of them lies under a
 * screen point. SetNailControl must be called first, since InitColliderDict reads the bone root
 * and asks the nail control for existing items. Drag buttons find targets through GetTouchCollider
 * and record the applied texture on the collider tag. CCNailControl clears that record when a
 * pattern or rhinestone is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;

/// <summary>
/// CCNail碰撞对象控制器
/// 用于管理指甲皮件所有碰撞对象组件
/// </summary>
public class NailColliderControl : GameView {
    /// <summary>
    /// 碰撞对象字典
    /// </summary>
    private Dictionary<NailCategory, List<NailItemTag>> m_ColliderDict;
    /// <summary>
    /// Ring number (1-based position in ring_pathlist) to its node under the bone root. Nodes that
    /// are not found leave gaps.
    /// </summary>
    private Dictionary<int, Transform> m_RingDict;
    private Transform m_AccessoryTransform;
    private Transform m_BoneRoot;
    /// <summary>
    /// 指甲控制器接口
    /// </summary>
    private CCNailControl m_NailControl;

    /// <summary>
    /// Full hierarchy paths from the bone root; entry i-1 is finger i's nail bone.
    /// </summary>
    private List<string> nail_pathlist = new List<string> {
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger0/Bip001 L Finger01/Bip001 L Finger02/nail_01",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger1/Bip001 L Finger11/Bip001 L Finger12/nail_02",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger2/Bip001 L Finger21/Bip001 L Finger22/nail_03",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger3/Bip001 L Finger31/Bip001 L Finger32/nail_04",
        "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger4/Bip001 L Finger41/Bip001 L Finger42/nail_05"};

    private List<string> ring_pathlist = new List<string> {
        "ring_01","ring_02","ring_03","ring_04","ring_05","ring_06","ring_07","ring_08","ring_09","ring_10"
    };

    private string accessory_path = "accessories_01";

    public Transform AccessoryTransform
    {
        get
        {
            return m_AccessoryTransform;
        }
    }
    protected override void Awake()
    {
        base.Awake();
    }

    public void SetNailControl(CCNailControl nail, Transform bone)
    {
        m_NailControl = nail;
        m_BoneRoot = bone;
    }

    /// <summary>
    /// initialize the collider dictionary
    /// </summary>
    public void InitColliderDict(Transform braceletsColliderRoot)
    {
        // Ring and bracelet nodes are resolved first, because the ring and bracelet colliders
        // below attach to them.
        InitRingDict();
        m_ColliderDict = new Dictionary<NailCategory, List<NailItemTag>>();
        for (int i = 1; i <= 5; ++i)
        {
            string path = nail_pathlist[i - 1];
            Transform node = m_BoneRoot.Find(path);
            if (node == null)
            {
                Debug.LogError("lost : " + path);
                continue;
            }
            // Shape, pattern and rhinestone share one position on the nail bone but sit in
            // separate category lists, so a lookup only sees the category asked for.
            AddColliderTag(node, NailCategory.Shape, i, 0.005f);
            AddColliderTag(node, NailCategory.Pattern, i, 0.005f);
            AddColliderTag(node, NailCategory.Rhinestone, i, 0.005f);
            // Only rings 1 to 5 get colliders, tagged with finger index i; SetRing then fills ring
            // i+5 from that index.
            Transform ringRoot = GetRingRoot(i);
            if (ringRoot != null)
            {
                AddColliderTag(ringRoot, NailCategory.Ring, i, 0.005f);
            }
        }
        // The bracelet sphere has a radius of 0.02, against 0.005 for the nails and rings.
        AddColliderTag(m_AccessoryTransform, NailCategory.Bracelets, 1, 0.02f);

    }


    /// <summary>
    /// Looks up each ring name below the bone root, so ring_01 becomes key 1 and ring_10 key 10.
    /// Also resolves the bracelet node.
    /// </summary>
    private void InitRingDict()
    {
        m_RingDict = new Dictionary<int, Transform>();
        int ringCount = ring_pathlist.Count;
        for(int i = 1; i <= ringCount; i++)
        {
            string path = ring_pathlist[i - 1];
            Transform node = m_BoneRoot.FindNode(path, true);
            if (node == null)
            {
                Debug.LogError("lost : " + path);
                continue;
            }
            m_RingDict.Add(i, node);
        }
        m_AccessoryTransform = m_BoneRoot.FindNode(accessory_path, true);
    }

    /// <summary>
    /// 戒指没固定个数
    /// 皮件schema中，不会配这部分模型
    /// 所以手动加载
    /// </summary>
    public Transform GetRingRoot(int index)
    {
        if (m_RingDict == null) return null;
        if (!m_RingDict.ContainsKey(index)) return null;
        return m_RingDict[index];
    }



    /// <summary>
    /// 给指定骨骼节点添加碰撞组件
    /// </summary>
    /// <param name="root">骨骼节点</param>
    /// <param name="category">指甲分类</param>
    /// <param name="index">指甲指引</param>
    /// <param name="radius">碰撞组件范围半径</param>
    private void AddColliderTag(Transform root, NailCategory category, int index, float radius = 0.005f)
    {
        // Creates a fresh object on each call. Zeroing local position and rotation after parenting
        // centres the sphere on the node.
        SphereCollider sphereCollider = new GameObject().AddComponent<SphereCollider>();
        sphereCollider.radius = radius;
        sphereCollider.transform.parent = root;
        sphereCollider.transform.localPosition = Vector3.zero;
        sphereCollider.transform.localEulerAngles = Vector3.zero;
        var nailTag = sphereCollider.gameObject.AddComponent<NailItemTag>();
        nailTag.category = category;
        nailTag.index = index;
        nailTag.name = category.GetRVKey(nailTag.index);
        NailItemTag tag = m_NailControl.GetItem(category, index);
        if (tag != null)
        {
            nailTag.texture_index = tag.texture_index;
        }

        //add data
        if (!m_ColliderDict.ContainsKey(category))
            m_ColliderDict.Add(category, new List<NailItemTag>());
        // Registers the tag in the category's list, creating the list on first use.
        m_ColliderDict[category].Add(nailTag);

        nailTag.texture_index = 0;
    }

    /// <summary>
    /// iterate through all colliders of the category and return the first one touched at the position
    /// </summary>
    public NailItemTag GetTouchCollider(NailCategory category, Vector3 position)
    {
        // Lists are in creation order, finger 1 first, so where spheres overlap the lower finger
        // wins.
        if (!m_ColliderDict.ContainsKey(category))
            return null;
        var nailTag = m_ColliderDict[category];
        foreach (NailItemTag item in nailTag)
        {
            if (item.GetTouchEnable(position))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up a tag by finger index within one category; returns null if absent.
    /// </summary>
    public NailItemTag GetColliderTag(NailCategory category, int index)
    {
        if (!m_ColliderDict.ContainsKey(category))
            return null;
        var nailTag = m_ColliderDict[category];
        foreach (NailItemTag item in nailTag)
        {
            if (item.index == index)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Returns the stored list itself, so changes by callers affect it. A missing category yields a
    /// new empty list that is not stored.
    /// </summary>
    public List<NailItemTag> GetColliderList(NailCategory category)
    {
        if (!m_ColliderDict.ContainsKey(category))
            return new List<NailItemTag>();
        return m_ColliderDict[category];
    }

    /// <summary>
    /// Destroys the GameObject of every collider tag registered in any category.
    /// </summary>
    public void Clear()
    {
        if (m_ColliderDict == null) return;
        foreach (KeyValuePair<NailCategory, List<NailItemTag>> kv in m_ColliderDict)
        {
            foreach (NailItemTag item in kv.Value)
            {
                Destroy(item.gameObject);
            }
        }
    }

    /// <summary>
    /// Resets the remembered texture so a button treats its next item on this finger as new.
    /// </summary>
    public void ClearNailTextureIndex(NailCategory category, int index)
    {
        NailItemTag tag = GetColliderTag(category, index);
        tag.texture_index = 0;
    }
}
