/*
 * Scrolls the background upward at the configured field speed. The offset wraps at half the tile's
 * height, so the movement loops without drifting away.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour {

	public tk2dUILayout tile;
	private float m_scrollSpeed;
	
	private Vector3 startPosition;
	private float m_ySize;
	
	private CarFightConfig m_carFightConfig;

	void Awake()
	{
		m_carFightConfig = Resources.Load("CarFightConfig") as CarFightConfig;
	}
	
	void Start () {
		m_scrollSpeed = m_carFightConfig.fieldScrollSpeed;
		startPosition = transform.position;
		m_ySize = (tile.GetMaxBounds().y - tile.GetMinBounds().y) / 2f;
	}
	
	void Update () {
		// Repeat keeps the offset in [0, m_ySize): with speed 2, half-height 5 and time 3.5, the
		// raw value 7 wraps to 2.
		float newPosition = Mathf.Repeat(Time.time * m_scrollSpeed, m_ySize);
		transform.position = startPosition + Vector3.up * newPosition;
	}
}
