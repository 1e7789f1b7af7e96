/*
 * Base for drag-and-drop callbacks. Subclasses must choose the object to drag and handle the end
 * of a drag, and may override the empty position hooks.
 */
using UnityEngine;

namespace UIDragAndDrop
{
	public abstract class DragAndDropDelegate : MonoBehaviour {

		public abstract GameObject getDragObjectForTarget( GameObject obj );
		public abstract void endDraging( GameObject obj, Vector2 dragPosition );

		public virtual void updateDragPosition( Vector2 dragPosition, Vector2 offset ) {
		}

		public virtual void endDragingPos( Vector2 dragPosition ) {
		}

	}

}
