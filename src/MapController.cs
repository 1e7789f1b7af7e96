using UnityEngine;

/// <summary>
/// Refuels the convoy on the map: while the tank is not full, one unit of gas every
/// Convoy_RefuelPeriod seconds.
/// </summary>
public class MapController : MonoBehaviour
{
    private float m_refuelTimeCounter = 0f;

    /// <summary>
    /// Seconds run since the last refuel; 0 while the tank is full.
    /// </summary>
    public float refuelTimeCounter
    {
        get { return m_refuelTimeCounter; }
    }

    private void Update()
    {
        User playerData = UserDBHelper.getPlayerData();
        if (playerData.Gas >= playerData.GasCapacity)
        {
            m_refuelTimeCounter = 0f;
            return;
        }

        m_refuelTimeCounter += Time.deltaTime;
        float refuelPeriod = ConfigDBHelper.Convoy_RefuelPeriod;
        if (m_refuelTimeCounter >= refuelPeriod)
        {
            m_refuelTimeCounter -= refuelPeriod;
            MapDBHelper.refuelGas(1);
        }
    }
}
