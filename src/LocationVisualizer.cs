using UnityEngine;

/// <summary>
/// Shows the look of a map point's role, given by the role component on the point: capital city,
/// black market, gas station, blockade, or a plain point when it has none.
/// </summary>
public class LocationVisualizer : MonoBehaviour
{
    [SerializeField]
    private GameObject m_pointVisual;
    [SerializeField]
    private GameObject m_capitalCityVisual;
    [SerializeField]
    private GameObject m_blackMarketVisual;
    [SerializeField]
    private GameObject m_gasStationVisual;
    [SerializeField]
    private GameObject m_blockadeVisual;

    public void updateVisual()
    {
        bool isCapitalCity = GetComponent<CapitalCityParams>() != null;
        bool isBlackMarket = GetComponent<BlackMarketParams>() != null;
        bool isGasStation = GetComponent<GasStationParams>() != null;
        bool isBlockade = GetComponent<BlockadeParams>() != null;

        m_capitalCityVisual.SetActive(isCapitalCity);
        m_blackMarketVisual.SetActive(isBlackMarket);
        m_gasStationVisual.SetActive(isGasStation);
        m_blockadeVisual.SetActive(isBlockade);
        m_pointVisual.SetActive(!(isCapitalCity || isBlackMarket || isGasStation || isBlockade));
    }
}
