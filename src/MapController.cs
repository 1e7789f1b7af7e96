using UnityEngine;

/// <summary>
/// Refuels the convoy on the map: while the tank is not full, one unit of gas every
/// Convoy_RefuelPeriod seconds. Opens the blockade popup while the convoy stands at a blockade.
/// </summary>
public class MapController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_blockadePopupPrefab;

    private float m_refuelTimeCounter = 0f;

    /// <summary>
    /// Seconds run since the last refuel; 0 while the tank is full.
    /// </summary>
    public float refuelTimeCounter
    {
        get { return m_refuelTimeCounter; }
    }

    /// <summary>
    /// Only with no destination: once the toll is paid the convoy is on its way.
    /// </summary>
    void showBlockadePopup()
    {
        User playerData = UserDBHelper.getPlayerData();
        if (playerData.DestinationId == -1 && MapDBHelper.findBlockade(playerData.LocationId) != null)
        {
            GameObject popup = Instantiate(m_blockadePopupPrefab, this.transform) as GameObject;
            popup.transform.localPosition = Vector3.zero;
        }
    }

    void onConvoyLocationReached(ConvoyLocationReachedEvent e)
    {
        showBlockadePopup();
    }

    private void Start()
    {
        showBlockadePopup();
    }

    private void OnEnable()
    {
        EventManager.Instance.RemoveListener<ConvoyLocationReachedEvent>(onConvoyLocationReached);
        EventManager.Instance.AddListener<ConvoyLocationReachedEvent>(onConvoyLocationReached);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<ConvoyLocationReachedEvent>(onConvoyLocationReached);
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
