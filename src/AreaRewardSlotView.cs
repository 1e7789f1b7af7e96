/*
 * Exposes the child object under which ExclusiveRewardView places a reward vehicle's sprite.
 */
using UnityEngine;

public class AreaRewardSlotView : MonoBehaviour {

	[SerializeField]
	private GameObject m_centerPoint;

	public GameObject centerPoint {
		get { 
			return m_centerPoint;
		}
	}
}
