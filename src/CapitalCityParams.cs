/*
 * Holds a capital city's reward coins, description text and reward vehicle list on its point's
 * GameObject. The editor parser and both loaders copy these values to and from the scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CapitalCityParams : MonoBehaviour {

    [SerializeField]
    private int m_rewardCoins = 100;
    [SerializeField]
    private string m_description = "Some information about the city.";
    /// <summary>
    /// The vehicle list is a comma-separated string. Both loaders and the parser copy it unchanged
    /// and never split it.
    /// </summary>
    [SerializeField]
    private string m_rewardVehicles = "0,1,2,3,4,5,6,7";

    public int rewardCoins
    {
        get { return m_rewardCoins;}
        set { m_rewardCoins = value; }
    }
    public string description
    {
        get { return m_description; }
        set { m_description = value; }
    }

    public string rewardVehicles
    {
        get { return m_rewardVehicles; }
        set { m_rewardVehicles = value; }
    }
}
