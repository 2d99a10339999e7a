/*
 * Shows the player's recorded videos as a horizontal scroll list in a popup. When the show
 * animation finishes, a coroutine clears the scroll. It then builds one item view per showable
 * record, newest first, or a single empty slot when none qualify, sizes the grid to fit and
 * restores touch input. Update then waits for the horizontal scroll speed to fall below 100 and
 * tells each item whether it sits near the scroll view's origin, and any scroll movement rearms
 * that check. An analytics duration event runs from Start to OnUnRegister.
 */
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game
{
    public class GameMyVideoPopup : TallenorGenericPopupBase
    {
        [SerializeField]
        private TallenorScrollControl m_VideoItemScroll;
        public Transform reparentTrans;
        /// <summary>
        /// True once the items have been given a status for the current resting position; scroll
        /// movement and each rebuild set it back to false.
        /// </summary>
        private bool scrollEnd;
        private List<GameMyVideoItemView> m_ButtonList = new List<GameMyVideoItemView>();
        private readonly string flurryEventName = "MyVideos";

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            UpdateMyVideoItems();
        }

        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        protected override void Start()
        {
            GameFlurry.StartEventDuration(flurryEventName, false);
            // Moves reparentTrans under the inherited scale parent before base Start runs.
            reparentTrans.SetParent(m_ScaleParent.transform);
            base.Start();
        }

        protected override void OnUnRegister()
        {
            GameFlurry.EndEventDuration(flurryEventName, false);
            base.OnUnRegister();
        }

        protected override void CloseBtnClick()
        {
            base.CloseBtnClick();
        }

        public void UpdateMyVideoItems()
        {
            StartCoroutine(InitMyVideoItems());
        }

        private IEnumerator InitMyVideoItems()
        {
            // Touch input and scrolling stay off while the list is rebuilt, and the end of the
            // coroutine turns them back on.
            TallenorMainController.Instance.TouchEnable = false;
            m_VideoItemScroll.ScrollRect.enabled = false;
            m_VideoItemScroll.Clear();
            yield return new WaitForEndOfFrame();

            List<string> recordList = recordVideoModel.MyRecordVideoList;
            Transform gridTrans = m_VideoItemScroll.GridGroup.transform;
            int videoItemCount = 0;
            m_ButtonList.Clear();

            //newest record first
            if (recordList != null)
            {
                for (int index = recordList.Count - 1; index >= 0; index--)
                {
                    if (!recordVideoModel.CaneShowVideo(recordVideoModel.GetVideoDataByIndex(index)))
                    {
                        continue;
                    }
                    // Each view receives the record's index in recordList, not its display
                    // position.
                    m_ButtonList.Add(GameMyVideoItemView.Create(this, index, gridTrans));
                    videoItemCount++;
                }
            }

            //keep at least one empty slot
            int emptyItemCount = 0;
            // Adds one slot with index -1 only when no video qualified; with one or more videos
            // the bound is zero or negative and nothing is added.
            while (emptyItemCount < 1 - videoItemCount)
            {
                m_ButtonList.Add(GameMyVideoItemView.Create(this, -1, gridTrans));
                emptyItemCount++;
            }

            int totalCount = videoItemCount + emptyItemCount;
            // The width covers every cell, the gaps between cells and 100 extra units; for
            // example, cell width 300, spacing 20 and 3 items give 900 + 40 + 100 = 1040.
            // totalCount is at least one, so the gap count never goes negative.
            float gridWidth = m_VideoItemScroll.GridGroup.cellSize.x * totalCount
                + m_VideoItemScroll.GridGroup.spacing.x * (totalCount - 1) + 100f;
            m_VideoItemScroll.GridGroup.GetComponent<RectTransform>().SetWidth(gridWidth);

            m_VideoItemScroll.SetGridEnable(true);
            m_VideoItemScroll.ScrollRect.enabled = true;
            m_VideoItemScroll.ScrollRect.horizontalNormalizedPosition = -10f;
            m_VideoItemScroll.ScrollRect.onValueChanged.AddListener(OnScrollRectMove);
            m_VideoItemScroll.ScrollRect.velocity = Vector2.left * 2f;
            scrollEnd = false;
            TallenorMainController.Instance.TouchEnable = true;
        }

        private void OnScrollRectMove(Vector2 pPos)
        {
            scrollEnd = false;
        }

        protected override void Clean()
        {
            base.Clean();
            m_VideoItemScroll.ScrollRect.onValueChanged.RemoveListener(OnScrollRectMove);
        }

        private void Update()
        {
            if (scrollEnd)
            {
                return;
            }
            // While the list still moves horizontally faster than 100 units per second, the item
            // statuses are left alone.
            if (Mathf.Abs(m_VideoItemScroll.ScrollRect.velocity.x) >= 100f)
            {
                return;
            }

            scrollEnd = true;
            Transform scrollTrans = m_VideoItemScroll.ScrollRect.transform;
            foreach (GameMyVideoItemView itemView in m_ButtonList)
            {
                if (itemView == null)
                {
                    continue;
                }
                Vector3 localPos = scrollTrans.InverseTransformPoint(itemView.transform.position);
                // An item counts as active when its position, in the scroll view's local space,
                // lies within 1000 units of the view's origin horizontally.
                itemView.SetItemStatus(Mathf.Abs(localPos.x) < 1000f);
            }
        }
    }
}
