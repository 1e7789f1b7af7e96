/*
 * Raises a JunctionDestroyedEvent for junction 0 when instantWin runs.
 */
using UnityEngine;

public class InstantWinButtonController : MonoBehaviour {
	public void instantWin () {
		EventManager.Instance.Raise (new JunctionDestroyedEvent() {
            junctionId = 0
		});
	}

}
