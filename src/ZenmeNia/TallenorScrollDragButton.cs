using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
	/// <summary>
	/// A drag button inside a scrolling list: the first move decides. Along the list's scroll direction
	/// the drag scrolls the list; along m_DefaultDragType the drag object is lifted out of the list
	/// (under the list's drag root) and follows the finger until it is dropped.
	/// </summary>
	public class TallenorScrollDragButton : TallenorUIDragButton
	{
		/// <summary>How far (pixels) the finger moves before the drag direction is decided.</summary>
		private const float k_MoveThreshold = 10f;

		[SerializeField]
		protected DragMoveType m_DefaultDragType = DragMoveType.Vertical;

		/// <summary>False: every drag scrolls the list.</summary>
		[SerializeField]
		protected bool m_EnableMove = true;

		/// <summary>False: a lifted drag object does not follow the finger.</summary>
		[SerializeField]
		protected bool m_EnableSetPos = true;

		protected TallenorScrollControl m_ScrollView;
		protected int startSiblingIndex;

		protected DragMoveType CurMoveType { get; set; }

		protected Vector2 DragStartPos { get; private set; }

		protected override void Start()
		{
			base.Start();
			m_ScrollView = GetComponentInParent<TallenorScrollControl>();
		}

		protected DragMoveType GetMoveType(Vector2 startPos, Vector2 curPos)
		{
			Vector2 delta = curPos - startPos;
			if (delta.magnitude < k_MoveThreshold)
			{
				return DragMoveType.None;
			}
			return Mathf.Abs(delta.x) >= Mathf.Abs(delta.y) ? DragMoveType.Horizontal : DragMoveType.Vertical;
		}

		protected override void OnCCDragStart(PointerEventData eventData)
		{
			base.OnCCDragStart(eventData);
			DragStartPos = eventData.position;
			CurMoveType = DragMoveType.None;
			startSiblingIndex = m_DragTrans.GetSiblingIndex();
		}

		protected override void OnCCDragMove(PointerEventData eventData)
		{
			if (!m_EnableMove && m_ScrollView != null)
			{
				m_ScrollView.OnDrag(eventData);
				return;
			}
			if (CurMoveType == DragMoveType.None)
			{
				CurMoveType = GetMoveType(DragStartPos, eventData.position);
				if (m_ScrollView != null && CurMoveType == m_ScrollView.DragType)
				{
					OnButtonPress(false);
					m_ScrollView.OnDragStart(eventData);
				}
				else if (CurMoveType == m_DefaultDragType)
				{
					if (m_ScrollView != null)
					{
						m_DragTrans.SetParent(m_ScrollView.DragRootObj.transform, true);
					}
					m_DragTrans.SetAsLastSibling();
					OnStartDarg();
				}
			}
			else if (CurMoveType == m_DefaultDragType)
			{
				if (m_EnableSetPos)
				{
					base.OnCCDragMove(eventData);
				}
			}
			else if (m_ScrollView != null)
			{
				m_ScrollView.OnDrag(eventData);
			}
		}

		protected override void OnCCDragEnd(PointerEventData eventData)
		{
			if (m_ScrollView != null && CurMoveType == m_ScrollView.DragType)
			{
				m_InDrag = false;
			}
			else
			{
				base.OnCCDragEnd(eventData);
				m_DragTrans.SetSiblingIndex(startSiblingIndex);
			}
			CurMoveType = DragMoveType.None;
		}

		/// <summary>The drag object has been lifted out of the list.</summary>
		protected virtual void OnStartDarg()
		{
		}
	}
}
