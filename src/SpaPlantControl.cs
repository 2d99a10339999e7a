/*
 * Slides the tool object for the selected spa category out of view and back. On a category signal,
 * it blocks input with a mask object, moves to the hide position, destroys the old tool,
 * instantiates the one named for the category (if any), moves to the show position and removes the
 * mask. Moves wait on m_IsMoving, so two tweens never run at once.
 */
using System.Collections;
using UnityEngine;

using strange.extensions.signal.impl;

public class SpaPlantControl : TabTale.GameView
{
    public SpaCategory m_CurCategory;
    public GameObject m_Plant;

    private Vector3 m_HidePos;
    private Vector3 m_ShowPos;
    private float m_ShowDistance;
    [SerializeField]
    private Vector3 m_ShowOffset = new Vector3(0,0,0);
    private bool m_IsMoving;

    [Inject]
    public SpaCategorySignal m_CategorySignal { get; set; }
    
    public GameSpaNozzleItemView nozzle;
    [SerializeField] private GameObject m_mask;

    protected override void Awake()
    {
        base.Awake();
        // The placed position counts as hidden; the show position is that position plus the
        // serialized offset.
        m_HidePos = transform.localPosition;
        m_ShowPos = m_HidePos + m_ShowOffset;
        m_ShowDistance = m_ShowOffset.magnitude;
    }

    protected override void AddListeners()
    {
        base.AddListeners();

        m_CategorySignal.AddListener(OnCategoryClick);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();

        m_CategorySignal.RemoveListener(OnCategoryClick);
    }

    private Coroutine m_SwitchPlantCoroutine;
    public void OnCategoryClick(SpaCategory category)
    {
        // Clicking the current category again does nothing.
        if(category==m_CurCategory)
        {
            return;
        }
        m_CurCategory = category;
        if (m_SwitchPlantCoroutine != null)
        {
            // Stopping the switch does not stop a MoveTo it started with StartCoroutine. That move
            // finishes and clears m_IsMoving, and the new switch waits for it.
            StopCoroutine(m_SwitchPlantCoroutine);
            m_SwitchPlantCoroutine = null;
        }
        m_mask.gameObject.SetActive(true);
        m_SwitchPlantCoroutine = StartCoroutine(SwitchPlant(category.GetPlantName()));
    }

    private IEnumerator SwitchPlant(string plantName)
    {
        while (m_IsMoving)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return StartCoroutine(MoveTo(m_HidePos));
        if (m_Plant != null)
        {
            Destroy(m_Plant);
            m_Plant = null;
        }
        if (!string.IsNullOrEmpty(plantName))
        {
            m_Plant = ZenmeNia.TallenorLoad.Instantiate(plantName, this.transform);
        }
        yield return StartCoroutine(MoveTo(m_ShowPos));
        m_SwitchPlantCoroutine = null;
        m_mask.gameObject.SetActive(false);
    }

    private IEnumerator MoveTo(Vector3 pos)
    {
        while (m_IsMoving)
        {
            yield return new WaitForEndOfFrame();
        }
        m_IsMoving = true;
        const float ShowTime = 0.3f;
        // Time scales with distance, so a move of the full offset takes 0.3 seconds and a move of
        // half the offset takes 0.15.
        var moveTime = ShowTime * Vector3.Distance(this.transform.localPosition, pos) / m_ShowDistance;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);
        m_IsMoving = false;
    }

    /// <summary>
    /// Leaves the mask active, so input stays blocked until another category switch finishes.
    /// </summary>
    public void Hide()
    {
        m_mask.gameObject.SetActive(true);
        StartCoroutine(MoveTo(m_HidePos));
    }
}
