using UnityEngine;

namespace UIDragAndDrop
{
	/// <summary>
	/// Turns the pointer into the delegate's calls: a press over an object with a Collider2D drags
	/// what getDragObjectForTarget returns (the object itself when it returns null), each frame while
	/// held it follows the pointer, and the release drops it back into its place.
	/// </summary>
	public class DragAndDropController : MonoBehaviour {

		[SerializeField]
		private DragAndDropDelegate m_dragAndDropDelegate;

		private GameObject m_dragObject;

		private Vector2 m_offset;

		private Vector3 m_startLocalPosition;

		private void Update () {
			Vector2 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if (Input.GetMouseButtonDown(0)) {
				Collider2D target = Physics2D.OverlapPoint(pointer);
				if (target != null) {
					m_dragObject = m_dragAndDropDelegate.getDragObjectForTarget(target.gameObject);
					if (m_dragObject == null) {
						m_dragObject = target.gameObject;
					}
					// The object keeps its place under the pointer from where it was pressed.
					m_offset = (Vector2)m_dragObject.transform.position - pointer;
					m_startLocalPosition = m_dragObject.transform.localPosition;
				}
			}

			if (m_dragObject == null) {
				return;
			}

			if (Input.GetMouseButton(0)) {
				Vector2 position = pointer + m_offset;
				m_dragObject.transform.position = new Vector3(position.x, position.y, m_dragObject.transform.position.z);
				m_dragAndDropDelegate.updateDragPosition(pointer, m_offset);
			}
			else if (Input.GetMouseButtonUp(0)) {
				// The dropped object goes back to its place in its parent, which the delegate may have moved.
				m_dragObject.transform.localPosition = m_startLocalPosition;
				m_dragAndDropDelegate.endDragingPos(pointer);
				m_dragAndDropDelegate.endDraging(m_dragObject, pointer);
				m_dragObject = null;
			}
		}

	}

}
