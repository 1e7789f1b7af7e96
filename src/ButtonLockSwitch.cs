/*
 * Switches a button between usable and locked. Locking disables its 2D collider and shows an
 * override object. Start applies the stored state once the serialized references are set.
 */
using UnityEngine;

public class ButtonLockSwitch : MonoBehaviour
{
	[SerializeField]
	private GameObject m_lockedOverride = null;
	
	[SerializeField]
	private BoxCollider2D m_buttonBoxCollider;
	
	private bool m_locked;
	
	public bool locked 
	{
		get
		{
			return m_locked;
		}
	
		set
		{
			m_locked = value;
			updateLock(m_locked);
		}
	}
	
	private void updateLock(bool locked)
	{
		m_buttonBoxCollider.enabled = !locked;
		m_lockedOverride.SetActive(locked);
	}
	
	void Start()
	{
		updateLock(m_locked);
	}
}
