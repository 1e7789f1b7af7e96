using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConvoyTests : GarageScene
{
    private const PossibleSlot.SlotType VEHICLE = PossibleSlot.SlotType.VEHICLE;
    private const PossibleSlot.SlotType CREW = PossibleSlot.SlotType.CREW;

    private ConvoyController m_convoy;
    private GameObject m_picker;
    private DragAndDropConvoySlotDelegate m_drag;
    private readonly List<VehicleSlot> m_vehicleSlots = new List<VehicleSlot>();
    private readonly List<CrewSlot> m_crewSlots = new List<CrewSlot>();
    private readonly List<PossibleSlot> m_positions = new List<PossibleSlot>();

    [Fact]
    public void theSlotsShowTheSavedUnitsAtTheirPositionsTheEmptyFrameAtAFreeOneAndABrokenVehiclesRepairPrice()
    {
        breakVehicle(2, 10);
        openConvoy();

        Assert.Equal(new[] { "Scout Buggy Level 1", "Pickup Level 2", "empty" }, m_vehicleSlots.Select(shown));
        Assert.Equal(new[] { "Flamer Level 1", "Welder Level 1", "empty" }, m_crewSlots.Select(shown));
        Assert.Equal(new[] { 0, 1, 2 }, m_vehicleSlots.Select(at));
        Assert.Equal(new[] { 0, 1, 2 }, m_crewSlots.Select(at));
        Assert.False(active(m_vehicleSlots[0], "Broken"));
        Assert.True(active(m_vehicleSlots[1], "Broken"));
        Assert.Equal("50", text(m_vehicleSlots[1], "Broken/Repair/Cost"));
        Assert.True(active(m_vehicleSlots[1], "Broken/Repair/Coin"));
    }

    [Fact]
    public void tappingASlotOpensThePickerWithTheConvoyMarkedAndTheChosenUnitIsSavedThereLeavingAnyOtherSlot()
    {
        openConvoy();

        click(m_vehicleSlots[2]);
        tick();

        Assert.True(m_picker.activeSelf);
        Assert.Equal(new[] { "Scout Buggy (in convoy)", "Pickup (in convoy)", "Hauler" }, offered());

        click(cell("Hauler"));

        Assert.False(m_picker.activeSelf);
        Assert.Equal(new[] { "1@0", "2@1", "3@2" }, saved(VEHICLE));
        Assert.Equal("Hauler Level 1", shown(m_vehicleSlots[2]));
        Assert.Equal("{Scout Buggy:1; Pickup:2; Hauler:1}", DBProvider.instance<I_UserDBProvider>().getAnalyticsData().Vehicles_in_convoy);

        // A crew member chosen from another slot moves: no unit is in the convoy twice.
        click(m_crewSlots[2]);
        tick();
        Assert.Equal(new[] { "Flamer (in convoy)", "Welder (in convoy)", "Shocker" }, offered());
        click(cell("Flamer"));

        Assert.Equal(new[] { "-1@-1", "2@1", "1@2" }, saved(CREW));
        Assert.Equal(new[] { "empty", "Welder Level 1", "Flamer Level 1" }, m_crewSlots.Select(shown));
        Assert.Equal(new[] { 0, 1, 2 }, m_crewSlots.Select(at));
    }

    [Fact]
    public void draggingSnapsToTheNearestFreePositionOfTheSlotsKindTheDropSavesItAndADropFarFromAnyPutsItBack()
    {
        openConvoy();
        List<SoundEvents.Play> sounds = listen<SoundEvents.Play>();
        GameObject buggy = m_vehicleSlots[0].gameObject;

        Assert.Null(m_drag.getDragObjectForTarget(buggy));
        Assert.Equal(new[] { true, true, true, false, false, false }, m_positions.Select(visible));

        // Over the Pickup's position, which is taken: the free one beside it is nearer than the start.
        m_drag.updateDragPosition(new Vector2(2.2f, 0f), Vector2.zero);
        Assert.Equal(position(VEHICLE, 2), buggy.transform.parent.position);

        m_drag.endDragingPos(new Vector2(3.5f, 0.5f));
        m_drag.endDraging(buggy, new Vector2(3.5f, 0.5f));

        Assert.Equal(new[] { "1@2", "2@1", "-1@-1" }, saved(VEHICLE));
        Assert.Equal(new[] { 2, 1, 0 }, m_vehicleSlots.Select(at));
        Assert.Equal(new[] { "Scout Buggy Level 1", "Pickup Level 2", "empty" }, m_vehicleSlots.Select(shown));
        Assert.All(m_positions, p => Assert.False(visible(p)));

        // A crew member dropped far from any free position goes back where he stood.
        GameObject welder = m_crewSlots[1].gameObject;
        m_drag.getDragObjectForTarget(welder);
        Assert.Equal(new[] { false, false, false, true, true, true }, m_positions.Select(visible));
        m_drag.updateDragPosition(new Vector2(4f, -3f), Vector2.zero);
        Assert.Equal(position(CREW, 2), welder.transform.parent.position);
        m_drag.endDragingPos(new Vector2(2f, 40f));
        m_drag.endDraging(welder, new Vector2(2f, 40f));

        Assert.Equal(position(CREW, 1), welder.transform.parent.position);
        Assert.Equal(new[] { "1@0", "2@1", "-1@-1" }, saved(CREW));
        Assert.Equal(new[] { AudioIDs.DRAG_VEHICLE, AudioIDs.DROP_VEHICLE, AudioIDs.DRAG_CREW, AudioIDs.DROP_CREW }, sounds.Select(s => s.audioId));
    }

    [Theory]
    [InlineData(2, 1, 10, 0, "50", 950, 50, 0)]
    [InlineData(4, 2, 35, 0, "3", 1000, 47, 0)]
    [InlineData(2, 1, 10, 960, "50", 40, 50, 1)]
    public void theRepairButtonOfABrokenVehiclePaysItsPriceInItsCurrencyAndWithoutEnoughNothingChanges(int id, int slotId, int minutesLeft, int spentBefore, string price, int soft, int hard, int isBroken)
    {
        // The Raider is the player's first, then it takes the empty slot; its gem price follows the countdown.
        MapDBHelper.createNewVehicleOfType(id);
        putVehicleInConvoy(id, slotId);
        breakVehicle(id, minutesLeft);
        UserDBHelper.trySpendPlayerSoftCorrency(spentBefore);
        openConvoy();
        tick(3);
        VehicleSlot slot = m_vehicleSlots[slotId];
        Assert.Equal(price, text(slot, "Broken/Repair/Cost"));

        click(slot.transform.Find("Broken/Repair"));

        Assert.Equal(soft, player().SoftCurrency);
        Assert.Equal(hard, player().HardCurrency);
        Assert.Equal(isBroken, vehicle(id).IsBroken);
        Assert.Equal(isBroken == 1, active(slot, "Broken"));
    }

    // ---- the Convoy scene ----

    /// <summary>
    /// Builds the Convoy scene's objects as the scene holds them and runs its first frames: the
    /// positions (vehicles at y 0, crew at y -3, 2 apart), three vehicle and three crew slots each in
    /// a holder that stands at its position, the hidden picker scroll and the drag delegate.
    /// </summary>
    private void openConvoy()
    {
        GameObject scene = newScene("Convoy");
        m_convoy = add<ConvoyController>(scene, "ConvoyController");

        for (int i = 0; i < 6; i++)
        {
            PossibleSlot.SlotType type = i < 3 ? VEHICLE : CREW;
            PossibleSlot position = with(add<PossibleSlot>(scene, type + "Position" + i % 3), "m_slotId", i % 3, "m_slotType", type);
            position.gameObject.AddComponent<MeshRenderer>();
            position.transform.position = new Vector3(2f * (i % 3), type == VEHICLE ? 0f : -3f, 0f);
            m_positions.Add(position);
        }
        for (int i = 0; i < 3; i++)
        {
            VehicleSlot vehicleSlot = slot<VehicleSlot>(scene, i, VEHICLE);
            GameObject broken = child(vehicleSlot.gameObject, "Broken");
            RepairSkipCostButtonController cost = button(child(broken, "Repair"), vehicleSlot.gameObject, "onRepairClick").gameObject.AddComponent<RepairSkipCostButtonController>();
            with(cost, "m_iconGem", child(cost.gameObject, "Gem"), "m_iconCoin", child(cost.gameObject, "Coin")).skipRepairCostText = add<tk2dTextMesh>(cost.gameObject, "Cost");
            m_vehicleSlots.Add(with(vehicleSlot, "m_obgPosition", child(vehicleSlot.gameObject, "Model").transform, "m_brokenIcon", broken, "m_repairSkipCostButtonController", cost));
            CrewSlot crewSlot = slot<CrewSlot>(scene, i, CREW);
            m_crewSlots.Add(with(crewSlot, "m_previewSlot", child(crewSlot.gameObject, "Preview").transform));
        }

        m_picker = child(scene, "Picker");
        m_picker.SetActive(false);
        scroll<ConvoyScrollDelegare>(m_picker, m_convoy, "m_convoyController", "m_vehicleCellPrefab", "m_crewCellPrefab");
        set(m_convoy, "m_pickerWindow", m_picker);
        m_drag = add<DragAndDropConvoySlotDelegate>(scene, "DragAndDrop");
        scene.SetActive(true);
        tick(2);
    }

    private T slot<T>(GameObject scene, int id, PossibleSlot.SlotType type) where T : ConvoySlot
    {
        T slot = add<T>(child(scene, type + "Slot" + id), "Slot");
        button(slot.gameObject, slot.gameObject, "onSlotClick");
        return with(slot, "m_convoyController", m_convoy, "m_slotId", id, "m_slotType", type,
            "m_bgrEmpty", add<tk2dSprite>(slot.gameObject, "Empty"), "m_bgrTier", add<tk2dSprite>(slot.gameObject, "Tier"),
            "m_levelText", add<tk2dTextMesh>(slot.gameObject, "Level"), "m_nameText", add<tk2dTextMesh>(slot.gameObject, "Name"));
    }

    /// <summary>Sets serialized fields as the scene file would: name, value, name, value...</summary>
    private static T with<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    // ---- what the player sees and does, and what the database holds ----

    private static Convoy convoyRow() => DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);

    private static void putVehicleInConvoy(int id, int slotId)
    {
        Convoy convoy = convoyRow();
        ConvoyData data = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);
        data.vehicleIdElements[slotId] = new ConvoyData.SlotData { elementId = id, possibleSlotId = slotId };
        convoy.ConvoyData = JsonUtility.ToJson(data);
        save(convoy);
    }

    /// <summary>The Convoy row's entries of a kind as "elementId@possibleSlotId".</summary>
    private static string[] saved(PossibleSlot.SlotType type)
    {
        ConvoyData data = JsonUtility.FromJson<ConvoyData>(convoyRow().ConvoyData);
        return (type == VEHICLE ? data.vehicleIdElements : data.crewIdElements).Select(e => e.elementId + "@" + e.possibleSlotId).ToArray();
    }

    private Vector3 position(PossibleSlot.SlotType type, int id) => m_positions.First(p => p.slotType == type && p.slotId == id).transform.position;

    /// <summary>The id of the position the slot's holder stands at.</summary>
    private int at(ConvoySlot slot) => m_positions.First(p => p.slotType == slot.slotType && p.transform.position == slot.transform.parent.position).slotId;
    private static bool visible(PossibleSlot position) => position.GetComponent<MeshRenderer>().enabled;
    private static string shown(ConvoySlot slot) => active(slot, "Empty") ? "empty" : text(slot, "Name") + " " + text(slot, "Level");
    private List<string> offered() => m_content.GetComponentsInChildren<GarageScrollElement>()
        .Select(c => text(c, "Name") + (active(c, "InConvoy") ? " (in convoy)" : "")).ToList();
}
