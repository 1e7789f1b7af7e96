/*
 * Holds scene references to left-hand, right-hand and ammo-box anchor objects, set in the
 * Inspector or through the properties. WindowGunVisualization parents its gun instances under the
 * two hand slots.
 */
using UnityEngine;

public class WindowGunSlot : MonoBehaviour {
    
    [SerializeField]
    private GameObject m_handLeftSlot=null;
    public GameObject handLeftSlot { get { return m_handLeftSlot; } set { m_handLeftSlot=value; } }
    
    [SerializeField]
    private GameObject m_handRightSlot=null;
    public GameObject handRightSlot { get { return m_handRightSlot; } set { m_handRightSlot=value; } }
    
    [SerializeField]
    private GameObject m_ammoBoxSlot=null;
    public GameObject ammoBoxSlot { get { return m_ammoBoxSlot; } set { m_ammoBoxSlot=value; } }

}
