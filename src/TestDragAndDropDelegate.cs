/*
 * Test drag delegate that drags the picked object itself. When the drag ends, it puts the object
 * back where it was at the start.
 */
using UnityEngine;
using UIDragAndDrop;

public class TestDragAndDropDelegate : DragAndDropDelegate {
	
	Vector3 m_startPosition;	

	void Start () {
		
	}
	
	void Update () {
		
	}

	public override GameObject getDragObjectForTarget( GameObject obj ){
		m_startPosition = obj.transform.position;
		return obj;
	}

	public override void updateDragPosition( Vector2 dragPosition, Vector2 offset ){
	}

	public override void endDraging ( GameObject obj, Vector2 endDragingPos ) {

		obj.transform.position = m_startPosition;
	}
}
