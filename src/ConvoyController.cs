using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Controller of the Convoy screen: fills the vehicle and crew slots from the player's Convoy row,
/// opens the picker scroll for a tapped slot and puts the chosen unit there, saves the positions
/// slots are dragged to and repairs broken vehicles. The row's ConvoyData holds one entry per slot
/// (the slot's slotId is its index): the unit's id and the position it stands at. An empty entry
/// (elementId -1) holds no position; its slot is shown at a position no unit of its kind holds.
/// </summary>
public class ConvoyController : BaseGarageController
{
    public enum SelectorType
    {
        VEHICLE,
        CREW
    }

    /// <summary>
    /// Raised after the convoy changed, so every slot loads itself again.
    /// </summary>
    public Action onReloadAllSlots;

    [SerializeField]
    private GameObject m_pickerWindow;

    private SelectorType m_selectorType = SelectorType.VEHICLE;

    private ConvoySlot m_activeSlot;

    private Convoy m_convoy;

    /// <summary>
    /// Which units the picker scroll lists.
    /// </summary>
    public SelectorType selectorType
    {
        get { return m_selectorType; }
    }

    /// <summary>
    /// Shows the unit saved for the slot, or its empty state, and puts the slot at its position.
    /// </summary>
    public void loadSlot(ConvoySlot slot)
    {
        List<ConvoyData.SlotData> elements = getElements(loadConvoyData(), slot.slotType);
        ConvoyData.SlotData element = elements[slot.slotId];

        slot.possibleSlotId = element.elementId == -1 ? getFreePosition(elements, slot) : element.possibleSlotId;
        PossibleSlot position = FindObjectsOfType<PossibleSlot>().First(x => x.slotType == slot.slotType && x.slotId == slot.possibleSlotId);
        slot.transform.parent.position = position.transform.position;

        VehicleSlot vehicleSlot = slot as VehicleSlot;
        if (vehicleSlot != null)
        {
            vehicleSlot.vehicleElementData = element.elementId == -1 ? null : GarageDBHelper.getVehicleData(0, element.elementId);
            vehicleSlot.setupStateListeners(getUnitStateHelper());
        }
        else
        {
            ((CrewSlot)slot).crewElementData = element.elementId == -1 ? null : GarageDBHelper.getCrewData(0, element.elementId);
        }
    }

    /// <summary>
    /// Opens the picker with the units of the slot's kind; the unit chosen there goes into this slot.
    /// </summary>
    public void onSlotClick(ConvoySlot slot)
    {
        EventManager.Instance.Raise(new TutorialEvents.OnConvoySlotTap());

        m_activeSlot = slot;
        m_selectorType = slot.slotType == PossibleSlot.SlotType.VEHICLE ? SelectorType.VEHICLE : SelectorType.CREW;

        m_pickerWindow.SetActive(true);
        m_garageScroll.reFillScroll();
    }

    public override void onGarageItemClick(GarageScrollElement scrollElement)
    {
        EventManager.Instance.Raise(new TutorialEvents.OnConvoyPickerScrollElementTap());

        // The picker has no separate use step: the tapped unit is used at once.
        onUseButtonClick(scrollElement);
    }

    /// <summary>
    /// Puts the unit into the slot the picker was opened for, at that slot's position. A unit that
    /// already stood in another slot leaves it, so no unit is in the convoy twice.
    /// </summary>
    public override void onUseButtonClick(GarageScrollElement scrollElement)
    {
        EventManager.Instance.Raise(new TutorialEvents.OnConvoyPickerScrollElementUseButtonTap());

        int unitId = m_selectorType == SelectorType.VEHICLE ? scrollElement.vehicleElementData.Id : scrollElement.crewElementData.Id;

        ConvoyData convoyData = loadConvoyData();
        List<ConvoyData.SlotData> elements = getElements(convoyData, m_activeSlot.slotType);

        foreach (ConvoyData.SlotData element in elements.Where(x => x.elementId == unitId))
        {
            element.elementId = -1;
            element.possibleSlotId = -1;
        }

        elements[m_activeSlot.slotId].elementId = unitId;
        elements[m_activeSlot.slotId].possibleSlotId = m_activeSlot.possibleSlotId;
        saveConvoyData(convoyData);

        m_activeSlot = null;
        m_pickerWindow.SetActive(false);

        reloadAllSlots();
    }

    /// <summary>
    /// Saves the position a slot was dropped at. An empty slot holds no position, so the reload
    /// shows it at a free one again.
    /// </summary>
    public void saveSlotPosition(ConvoySlot slot, int position)
    {
        ConvoyData convoyData = loadConvoyData();
        ConvoyData.SlotData element = getElements(convoyData, slot.slotType)[slot.slotId];

        if (element.elementId != -1)
        {
            element.possibleSlotId = position;
            saveConvoyData(convoyData);
        }

        reloadAllSlots();
    }

    /// <summary>
    /// Dragging a slot leaves the picker.
    /// </summary>
    public void startDrag(ConvoySlot slot)
    {
        m_activeSlot = null;
        m_pickerWindow.SetActive(false);
    }

    /// <summary>
    /// Pays the repair price the slot shows, in its currency, and the vehicle is whole again; without
    /// enough currency nothing changes.
    /// </summary>
    public void onRepairButtonClick(VehicleSlot slot)
    {
        EventManager.Instance.Raise(new TutorialEvents.OnRepairButtonClick());

        GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.VEHICLE_REPAIR;
        bool isPaid;
        if (slot.getRepairCurrencyType() == CurrencyType.HARD)
        {
            isPaid = UserDBHelper.trySpendPlayerHardCorrency(slot.getRepairCostValue());
        }
        else
        {
            isPaid = UserDBHelper.trySpendPlayerSoftCorrency(slot.getRepairCostValue());
        }

        if (isPaid)
        {
            Vehicle vehicle = DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, slot.vehicleElementData.Id);
            vehicle.IsBroken = 0;
            vehicle.RecoverFinishTime = 0;
            DBProvider.instance<I_DBProvider>().updateRowValue(vehicle);

            // The helper stops counting down the repaired vehicle.
            getUnitStateHelper().reset();
            slot.refresh();
            EventManager.Instance.Raise(new UpdateRepairStateEvent());
        }
    }

    private void reloadAllSlots()
    {
        if (onReloadAllSlots != null)
        {
            onReloadAllSlots();
        }
    }

    private ConvoyData loadConvoyData()
    {
        m_convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);
        return JsonUtility.FromJson<ConvoyData>(m_convoy.ConvoyData);
    }

    private void saveConvoyData(ConvoyData convoyData)
    {
        m_convoy.ConvoyData = JsonUtility.ToJson(convoyData);
        DBProvider.instance<I_DBProvider>().updateRowValue(m_convoy);
        GameAnalyticsController.updateConvoySetup();
    }

    private static List<ConvoyData.SlotData> getElements(ConvoyData convoyData, PossibleSlot.SlotType slotType)
    {
        return slotType == PossibleSlot.SlotType.VEHICLE ? convoyData.vehicleIdElements : convoyData.crewIdElements;
    }

    /// <summary>
    /// The n-th empty slot of a kind takes the n-th position (by id) that no unit of that kind holds.
    /// </summary>
    private static int getFreePosition(List<ConvoyData.SlotData> elements, ConvoySlot slot)
    {
        int emptyBefore = elements.Take(slot.slotId).Count(x => x.elementId == -1);

        return FindObjectsOfType<PossibleSlot>()
            .Where(x => x.slotType == slot.slotType && !elements.Exists(e => e.possibleSlotId == x.slotId))
            .Select(x => x.slotId)
            .OrderBy(x => x)
            .ElementAt(emptyBefore);
    }
}
