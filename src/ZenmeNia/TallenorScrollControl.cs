using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// A scrolling list: its grid holds the item buttons (sized to them by InitSize); drags along
	/// DragType scroll the grid; items lifted out of the list go under DragRootObj.
	/// </summary>
	public class TallenorScrollControl : MonoBehaviour
	{
		[SerializeField]
		private ScrollRect m_ScrollRect;

		[SerializeField]
		private GridLayoutGroup m_GridGroup;

		[SerializeField]
		private GameObject m_DragRootObj;

		/// <summary>The scroll direction.</summary>
		[SerializeField]
		private DragMoveType m_DragType = DragMoveType.Horizontal;

		public ScrollRect ScrollRect
		{
			get { return m_ScrollRect; }
		}

		public GridLayoutGroup GridGroup
		{
			get { return m_GridGroup; }
		}

		public GameObject DragRootObj
		{
			get { return m_DragRootObj; }
		}

		public DragMoveType DragType
		{
			get { return m_DragType; }
		}

		public void SetGridEnable(bool enable)
		{
			m_GridGroup.enabled = enable;
		}

		/// <summary>Removes every item of the grid (destroyed at the end of the frame).</summary>
		public void Clear()
		{
			m_GridGroup.transform.RemoveAllChildren();
		}

		/// <summary>Sizes the grid to its items along the scroll direction.</summary>
		public void InitSize()
		{
			GridLayoutGroup grid = m_GridGroup;
			RectTransform rect = (RectTransform)grid.transform;
			int count = grid.transform.childCount;
			RectOffset padding = grid.padding;
			if (m_DragType == DragMoveType.Vertical)
			{
				rect.SetHeight(padding.top + padding.bottom + count * grid.cellSize.y + Mathf.Max(0, count - 1) * grid.spacing.y);
			}
			else
			{
				rect.SetWidth(padding.left + padding.right + count * grid.cellSize.x + Mathf.Max(0, count - 1) * grid.spacing.x);
			}
		}

		/// <summary>Lays the grid out again at once.</summary>
		public void UpdateGridNoAnction()
		{
			InitSize();
		}

		/// <summary>A drag of the list begins; OnDrag moves the grid by each step of it.</summary>
		public void OnDragStart(PointerEventData eventData)
		{
		}

		public void OnDrag(PointerEventData eventData)
		{
			Transform content = m_GridGroup.transform;
			Vector3 pos = content.localPosition;
			if (m_DragType == DragMoveType.Vertical)
			{
				pos.y += eventData.delta.y;
			}
			else
			{
				pos.x += eventData.delta.x;
			}
			content.localPosition = pos;
		}
	}
}
