/*
 * Test data source for a dynamic scrollable area. It reports a fixed item count and uses a tk2d
 * layout both as the template it clones and as the source of item bounds. With no layout set, it
 * returns an empty object and zero bounds.
 */
using UnityEngine;

public class DynamicScrollableAreaDelegateTest : DynamicScrollableArea.DynamicScrollableAreaDelegate {

	public tk2dUILayout cellTemplate;
	public int itemsCount = 100;	
	
	public override void updateScrollableAreaItem( ref GameObject obj, int index ) {
		
	}

	public override GameObject getScrollableAreaItemTemplate() {
		
		if( cellTemplate == null ){
			return new GameObject();
		}
		return GameObject.Instantiate(cellTemplate.gameObject);
	}

	public override Vector3 getScrollableAreaItemBoundsMin() {
		
		if( cellTemplate == null ){
			return Vector3.zero;
		}
		return cellTemplate.GetMinBounds();
	}

	public override Vector3 getScrollableAreaItemBoundsMax() {
		
		if( cellTemplate == null ){
			return Vector3.zero;
		}
		return cellTemplate.GetMaxBounds();
	}

	public override int getItemsCount() {
		return itemsCount;
	}
}
