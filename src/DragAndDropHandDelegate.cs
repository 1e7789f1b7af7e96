using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car fight's hand: one card for each vehicle of the player's convoy that is not broken. A card
/// dropped on the field (above the launch line) puts its vehicle, with the crew member of its convoy
/// slot, on the field: the card hides until the vehicle is back in the hand.
/// </summary>
public class DragAndDropHandDelegate : UIDragAndDrop.DragAndDropDelegate
{
    /// <summary>
    /// The hand's cards, by convoy slot; cards of empty slots are hidden.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_handSlots = new List<GameObject>();

    [SerializeField]
    private UnitCreator m_unitCreator = null;

    [SerializeField]
    private CarFightModel m_carFightModel = null;

    /// <summary>
    /// The field's bottom, where cars enter at the drop's x.
    /// </summary>
    [SerializeField]
    private Transform m_launchPoint = null;

    /// <summary>
    /// The line where launched cars slow down.
    /// </summary>
    [SerializeField]
    private Transform m_slowDownPoint = null;

    private Dictionary<GameObject, int> m_cardVehicleIds = new Dictionary<GameObject, int>();
    private Dictionary<int, int> m_vehicleCrewIds = new Dictionary<int, int>();
    private Dictionary<int, VehicleBehavior> m_vehicles = new Dictionary<int, VehicleBehavior>();

    private void OnEnable()
    {
        EventManager.Instance.RemoveListener<VehicleMovedBackToHandEvent>(onVehicleMovedBackToHand);
        EventManager.Instance.AddListener<VehicleMovedBackToHandEvent>(onVehicleMovedBackToHand);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<VehicleMovedBackToHandEvent>(onVehicleMovedBackToHand);
    }

    private void Start()
    {
        Convoy convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);
        ConvoyData convoyData = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);
        for (int i = 0; i < m_handSlots.Count; i++)
        {
            ConvoyData.SlotData vehicleSlot = convoyData.vehicleIdElements.Find(x => x.possibleSlotId == i && x.elementId != -1);
            if (vehicleSlot == null || DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, vehicleSlot.elementId).IsBroken == 1)
            {
                m_handSlots[i].SetActive(false);
                continue;
            }
            ConvoyData.SlotData crewSlot = convoyData.crewIdElements.Find(x => x.possibleSlotId == i);
            m_cardVehicleIds[m_handSlots[i]] = vehicleSlot.elementId;
            m_vehicleCrewIds[vehicleSlot.elementId] = crewSlot == null ? -1 : crewSlot.elementId;
        }
        m_carFightModel.playerVehiclesCount = m_cardVehicleIds.Count;
    }

    /// <summary>
    /// The card itself is dragged.
    /// </summary>
    public override GameObject getDragObjectForTarget(GameObject obj)
    {
        return null;
    }

    public override void endDraging(GameObject obj, Vector2 dragPosition)
    {
        if (dragPosition.y >= m_launchPoint.position.y && m_cardVehicleIds.ContainsKey(obj)
            && m_carFightModel.gameStatus == CarFightModel.GameStatus.IN_PROGRESS)
        {
            putCarOnField(obj, dragPosition.x);
        }
    }

    /// <summary>
    /// The first time a vehicle is put on the field it is created with its crew member; later it
    /// comes back from the hand as it left.
    /// </summary>
    private void putCarOnField(GameObject card, float x)
    {
        EventManager.Instance.Raise(new PutCarOnFieldEvent());
        int vehicleId = m_cardVehicleIds[card];
        VehicleBehavior vehicle;
        if (!m_vehicles.TryGetValue(vehicleId, out vehicle))
        {
            vehicle = m_unitCreator.createUnitFromDB(0, vehicleId, TeamType.ATTACK).GetComponent<VehicleBehavior>();
            vehicle.unitId = vehicleId;
            int crewId = m_vehicleCrewIds[vehicleId];
            if (crewId != -1)
            {
                Transform crew = m_unitCreator.createCrewFromDB(0, crewId).transform;
                crew.SetParent(vehicle.transform);
                crew.localPosition = Vector3.zero;
            }
            m_carFightModel.addPlayerVehicle(vehicle, crewId);
            m_vehicles[vehicleId] = vehicle;
        }
        vehicle.gameObject.SetActive(true);
        card.SetActive(false);
        vehicle.launch(new Vector3(x, m_slowDownPoint.position.y), new Vector3(x, m_launchPoint.position.y));
    }

    private void onVehicleMovedBackToHand(VehicleMovedBackToHandEvent e)
    {
        foreach (KeyValuePair<GameObject, int> card in m_cardVehicleIds)
        {
            if (card.Value == e.unitId)
            {
                card.Key.SetActive(true);
            }
        }
    }
}
