/*
 * Places and toggles tutorial guide markers over the nail scene's colliders, in three sets: ring
 * markers, shape markers and one accessory marker. The shape markers serve every category other
 * than ring and bracelets. InitGuide must run first, because every marker position comes from the
 * collider control it stores. Ring and shape markers are created from a prefab the first time they
 * are shown and are kept for reuse, with scene positions converted to UI world space before use. A
 * separate guide manager plays a finger animation from a caller's start point to fixed serialized
 * targets, and Stop hides everything.
 */
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

public class NailGuideControl : MonoBehaviour
{
    /// <summary>
    /// Stays null until first shown, so the null checks make hiding before any show a no-op.
    /// </summary>
    private List<CCGuideCircle> m_RingGuide = null;
    private List<CCGuideCircle> m_ShapeGuide = null;
    public CCGuideCircle m_AccessoryGuide;

    [SerializeField]
    private Transform m_ShapePos = null;
    [SerializeField]
    private Transform m_RingPos = null;
    [SerializeField]
    private Transform m_AccessoryPos = null;

    [SerializeField]
    private CCGuideManager m_GuideManager = null;

    private NailColliderControl m_ColliderControl;

    public void InitGuide(NailColliderControl colliderControl)
    {
        m_ColliderControl = colliderControl;
        // The accessory marker is assigned in the inspector rather than created from the prefab,
        // so its arrow is switched off here.
        m_AccessoryGuide.SetArrowEnable(false);
    }

    private void InitRingGuide()
    {
        // Ring markers are built only once, and later calls leave their original positions
        // unchanged.
        if (m_RingGuide != null)
            return;

        m_RingGuide = new List<CCGuideCircle>();
        List<NailItemTag> colliderList = m_ColliderControl.GetColliderList(NailCategory.Ring);
        foreach (var collider in colliderList)
        {
            CCGuideCircle guide = CreateGuide(collider.transform.position);
            guide.SetArrowEnable(false);
            m_RingGuide.Add(guide);
        }
    }

    private void InitShapeGuide()
    {
        var colliderList = m_ColliderControl.GetColliderList(NailCategory.Shape);
        // On reuse, each existing marker moves to the collider at the same index, so the markers
        // follow colliders that have moved since they were created.
        if (m_ShapeGuide != null)
        {
            for (int i = 0; i < colliderList.Count; i++)
            {
                m_ShapeGuide[i].SetTipPosition(CCTool.GetSceneToUIWorldPos(colliderList[i].transform.position), GuideArrowType.Up);
            }
            return;
        }

        m_ShapeGuide = new List<CCGuideCircle>();
        foreach (var collider in colliderList)
        {
            CCGuideCircle guide = CreateGuide(collider.transform.position);
            m_ShapeGuide.Add(guide);
        }
    }

    private CCGuideCircle CreateGuide(Vector3 position)
    {
        // The marker is parented to this transform, then forced to unit local scale.
        GameObject guideObj = TallenorLoad.Instantiate("nail_guide", transform, TallenorLoad.TransStayOption.Non);
        guideObj.transform.localScale = Vector3.one;
        CCGuideCircle guide = guideObj.GetComponent<CCGuideCircle>();
        guide.SetTipPosition(CCTool.GetSceneToUIWorldPos(position), GuideArrowType.Up);
        return guide;
    }

    private void ShowRingGuide()
    {
        if (m_RingGuide == null)
            return;
        foreach (var guide in m_RingGuide)
        {
            guide.ShowTip();
        }
    }

    public void HideRingGuide()
    {
        if (m_RingGuide == null)
            return;
        foreach (var guide in m_RingGuide)
        {
            guide.HideTip();
        }
    }

    private void ShowShapeGuide(bool arrowEnable)
    {
        if (m_ShapeGuide == null)
            return;
        foreach (var guide in m_ShapeGuide)
        {
            guide.SetArrowEnable(arrowEnable);
            guide.ShowTip();
        }
    }

    public void HideShapeGuide()
    {
        if (m_ShapeGuide == null)
            return;
        foreach (var guide in m_ShapeGuide)
        {
            guide.HideTip();
        }
    }

    public void InitAccessoryPosition()
    {
        // Requires at least one bracelet collider, and takes the first one.
        Vector3 position = m_ColliderControl.GetColliderList(NailCategory.Bracelets)[0].transform.position;
        m_AccessoryGuide.SetTipPosition(CCTool.GetSceneToUIWorldPos(position), GuideArrowType.Up);
    }

    private void ShowAccessoryGuide()
    {
        if (m_AccessoryGuide == null)
            return;

        m_AccessoryGuide.ShowTip();
        // Resets to the bracelet collider, then adds a fixed (6, 22) offset, so repeated shows
        // land in the same place.
        InitAccessoryPosition();
        m_AccessoryGuide.transform.AddLocal(new Vector3(6f, 22f, 0));
    }

    private void HideAccessoryGuide()
    {
        if (m_AccessoryGuide == null)
            return;
        m_AccessoryGuide.HideTip();
    }

    public void ShowStateGuide()
    {
        InitShapeGuide();
        // Unlike the shape branch of ShowGuide, this shows the markers with arrows enabled.
        ShowShapeGuide(true);
    }

    public void ShowGuide(NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Bracelets:
                ShowAccessoryGuide();
                break;
            case NailCategory.Ring:
                InitRingGuide();
                ShowRingGuide();
                break;
            // Every category other than bracelets and ring, including polish, pattern, sticker and
            // rhinestone, uses the shape markers with arrows off.
            default:
                InitShapeGuide();
                ShowShapeGuide(false);
                break;
        }
    }

    public void HideGuide(NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Bracelets:
                HideAccessoryGuide();
                break;
            case NailCategory.Ring:
                HideRingGuide();
                break;
            default:
                HideShapeGuide();
                break;
        }
    }

    public void ShowCategoryGuide(NailCategory category, Vector3 startpos)
    {
        // Only shape, polish, pattern, ring and bracelets start a finger animation. Any other
        // category does nothing.
        switch (category)
        {
            case NailCategory.Shape:
            case NailCategory.Polish:
            case NailCategory.Pattern:
                ShowShapeGuide(startpos);
                break;
            case NailCategory.Ring:
                ShowRingGuide(startpos);
                break;
            case NailCategory.Bracelets:
                ShowAccessoryGuide(startpos);
                break;
        }
    }

    private void ShowShapeGuide(Vector3 start_pos)
    {
        m_GuideManager.ShowFinger(start_pos, m_ShapePos.position);
    }

    private void ShowRingGuide(Vector3 start_pos)
    {
        m_GuideManager.ShowFinger(start_pos, m_RingPos.position);
    }

    private void ShowAccessoryGuide(Vector3 start_pos)
    {
        m_GuideManager.ShowFinger(start_pos, m_AccessoryPos.position);
    }

    public void Stop()
    {
        // Stops the finger animation and hides all three marker sets. Sets that were never created
        // are skipped by their null checks.
        m_GuideManager.Stop();
        HideShapeGuide();
        HideRingGuide();
        HideAccessoryGuide();
    }

    public Vector3 GetGuidePos(NailCategory category, int index = -1)
    {
        var colliderList = m_ColliderControl.GetColliderList(category);
        // Falls back to the shape colliders when the requested category has none.
        if (colliderList.Count == 0)
        {
            colliderList = m_ColliderControl.GetColliderList(NailCategory.Shape);
        }
        int _index;
        if (index == -1)
        {
            // The default index of -1 picks a random collider. Random.Range with ints excludes its
            // upper bound, so a list of 5 yields an index from 0 to 4.
            _index = UnityEngine.Random.Range(0, colliderList.Count);
        }
        else
        {
            _index = index;
        }

        return CCTool.GetSceneToUIWorldPos(colliderList[_index].transform.position);
    }
}
