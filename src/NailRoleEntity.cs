/*
 * Prepares a role for the nail scene and undoes that preparation afterwards. Init sorts the role's
 * active non-basic dress items into two lists and hides the gloves straight away. It then adds a
 * capsule collider to the role and finds or creates a CCNailControl, which it initializes with
 * this entity. Clear turns both lists back on, clears the nail control's colliders and paint data,
 * and destroys the capsule, so it must follow Init. PlayShow and EndShow do nothing until
 * SetModified(true) has been called.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;

public class NailRoleEntity
{
    /// <summary>
    /// Active non-basic items that are not gloves. SetDressActive toggles only this list.
    /// </summary>
    private List<TallenorDressItemModelSet> m_DressList;
    private List<TallenorDressItemModelSet> m_GloveList;

    private TallenorRoleEntity m_Role;
    private CCNailControl m_NailControl;
    public Collider collider;
    private bool m_Modified;

    public int role_index;
    
    public CCNailControl NailControl {
        get {
            return m_NailControl;
        }
    }

    public TallenorRoleEntity role
    {
        get
        {
            return m_Role;
        }
    }

    public bool Modified {
        get {
            return m_Modified;
        }
    }

    public void Init(TallenorRoleEntity role, Transform braceletsColliderRoot)
    {
        m_Role = role;

        m_DressList = new List<TallenorDressItemModelSet>();
        m_GloveList = new List<TallenorDressItemModelSet>();
        List<TallenorDressItemModelSet> items = m_Role.Dress.GetAllDressItems();

        foreach (var item in items) {
            // Items under the "basic" holder and items already inactive go into neither list, so
            // Clear never switches on something that was hidden before Init.
            if (item.ItemHolder.ParentHolder.id != "basic" && item.IsActive) {
                if (item.ItemHolder.CoverLayer == TallenorDressCoverLayer.Top_Gloves) {
                    item.IsActive = false;
                    m_GloveList.Add(item);
                } else {
                    m_DressList.Add(item);
                }
            }
        }

        // With a height of 1.8 centred at 0.82, the capsule spans local Y from -0.08 to 1.72. It
        // is kept in the public field so that Clear can destroy it.
        CapsuleCollider c = role.gameObject.AddComponent<CapsuleCollider>();
        c.center = new Vector3(0, 0.82f, 0);
        c.radius = 0.25f;
        c.height = 1.8f;
        collider = c;

        // An existing control under the role is reused. Clear leaves the nail_root child in place,
        // so a later Init on the same role finds it again instead of adding a second one.
        m_NailControl = role.GetComponentInChildren<CCNailControl>();
        if (m_NailControl == null) {
            GameObject rootObj = new GameObject("nail_root");
            rootObj.transform.SetParent(m_Role.transform);
            m_NailControl = rootObj.AddComponent<CCNailControl>();
        }
        m_NailControl.InitCharacter(this);
        m_NailControl.InitCollider(role.Animation.transform);
        m_NailControl.InitPaintDict();

        m_NailControl.ColliderControl.InitColliderDict(braceletsColliderRoot);
    }

    public void SetDressActive(bool active)
    {
        m_DressList.ForEach(delegate(TallenorDressItemModelSet item) {
            item.IsActive = active;
        });
    }

    public void Clear()
    {
        SetDressActive(true);

        foreach (var item in m_GloveList) {
            item.IsActive = true;
        }

        if (m_NailControl != null) {
            m_NailControl.ColliderControl.Clear();
            m_NailControl.ClearPaintData();
        }

        // Removes only the capsule added in Init. The nail control and its object stay on the
        // role.
        MonoBehaviour.Destroy(collider);
    }

    public void SetModified(bool modified)
    {
        m_Modified = modified;
    }

    public void PlayShow()
    {
        // Queues show_start once and then show_loop looping. EndShow uses the same gate, so an
        // unmodified role never enters or leaves the show pose.
        if (!m_Modified) {
            return;
        }

        m_Role.Animation.PlayList(new List<CCAnimationData>() { 
            new CCAnimationData("show_start", string.Empty, WrapMode.Once),
            new CCAnimationData("show_loop", string.Empty, WrapMode.Loop)
        });
    }

    /// <summary>
    /// Unlike PlayShow, this ignores the modified flag. It turns on cross-fading and yields
    /// whatever StartPlay returns to the calling coroutine.
    /// </summary>
    public IEnumerator ShowNail()
    {
        m_Role.Animation.SetCrossEnable(true);
        yield return m_Role.Animation.StartPlay("show");
    }

    public void EndShow()
    {
        if (!m_Modified) {
            return;
        }

        m_Role.Animation.Play("show_end");
    }
}
