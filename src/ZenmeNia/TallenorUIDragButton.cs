using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
	/// <summary>
	/// A button whose drag object follows the finger; when the drag ends it moves back to where it
	/// started, then OnMoveBackFinish.
	/// </summary>
	public class TallenorUIDragButton : TallenorUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		private const float k_MoveBackTime = 0.2f;

		/// <summary>What moves with the finger.</summary>
		[SerializeField]
		protected Transform m_DragTrans;

		/// <summary>The sound of a press: First while FirstUsed, otherwise Second.</summary>
		[SerializeField]
		protected TallenorClickAudio clickAudio = new TallenorClickAudio();

		protected bool m_InDrag;
		protected Vector3 m_StartLocalPos;
		private Transform m_DragParent;

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!IsTouchEnabled || m_InDrag)
			{
				return;
			}
			m_InDrag = true;
			m_DragParent = m_DragTrans.parent;
			m_StartLocalPos = m_DragTrans.localPosition;
			OnCCDragStart(eventData);
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (m_InDrag)
			{
				OnCCDragMove(eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (m_InDrag)
			{
				OnCCDragEnd(eventData);
			}
		}

		protected virtual void OnCCDragStart(PointerEventData eventData)
		{
		}

		protected virtual void OnCCDragMove(PointerEventData eventData)
		{
			m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
		}

		protected virtual void OnCCDragEnd(PointerEventData eventData)
		{
			StopDrag(eventData);
		}

		/// <summary>Ends the drag: the drag object goes back under its parent to where it started.</summary>
		protected void StopDrag(PointerEventData eventData)
		{
			m_InDrag = false;
			if (m_DragParent != null && m_DragTrans.parent != m_DragParent)
			{
				m_DragTrans.SetParent(m_DragParent, true);
			}
			LeanTween.moveLocal(m_DragTrans.gameObject, m_StartLocalPos, k_MoveBackTime).setOnComplete(OnMoveBackFinish);
		}

		protected virtual void OnMoveBackFinish()
		{
		}

		protected override void OnDestroy()
		{
			LeanTween.cancel(m_DragTrans.gameObject);
			base.OnDestroy();
		}
	}
}
