using UnityEngine;

/// <summary>
/// The gun mounted on a vehicle: installs it on the gun slot and switches it on and off. A vehicle
/// without a gun ignores the switches.
/// </summary>
public class GunController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_gunSlot = null;

    private GunBehaviour m_gun;
    private AbstractGunVisualization m_gunVisualization;

    /// <summary>
    /// Puts the gun on the gun slot, hands it the vehicle's stats and mounts its visualization.
    /// </summary>
    public void installGun(GunBehaviour gun, UnitParametersCalculator calculator, int level)
    {
        m_gun = gun;
        gun.unitParamCalculator = calculator;
        gun.transform.SetParent(m_gunSlot.transform);
        gun.transform.localPosition = Vector3.zero;

        m_gunVisualization = gun.GetComponent<AbstractGunVisualization>();
        if (m_gunVisualization != null)
        {
            m_gunVisualization.initVisualization(m_gunSlot);
        }
    }

    public void enableGun()
    {
        if (m_gun == null)
        {
            return;
        }
        m_gun.enabled = true;
    }

    /// <summary>
    /// Stops the gun and hides its visualization.
    /// </summary>
    public void disableGun()
    {
        if (m_gun == null)
        {
            return;
        }
        m_gun.enabled = false;
        if (m_gunVisualization != null)
        {
            m_gunVisualization.disableGun();
        }
    }

    /// <summary>
    /// Starts counting the gun's fire time anew.
    /// </summary>
    public void resetCounter()
    {
        if (m_gun != null)
        {
            m_gun.resetCounter();
        }
    }
}
