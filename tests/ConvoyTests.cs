/*
 * Checks the garage's convoy screen on the seed data: the slots it shows, the picker a slot tap
 * opens, dragging a slot onto a position, and the repair button of a broken vehicle. Each test
 * arranges rows through GameTest's helpers, opens the screen, then drives it with clicks, pointer
 * frames and ticks. It compares what the slots show with what the Convoy row's JSON holds. The
 * private helpers at the end turn slots, positions and saved entries into short strings and ids,
 * so a whole row of slots is checked in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConvoyTests : GarageScene
{
    [Fact]
    public void theSlotsShowTheSavedUnitsAtTheirPositionsTheEmptyFrameAtAFreeOneAndABrokenVehiclesRepairPrice()
    {
        // Vehicle 2, the Pickup, is broken with ten minutes left before the screen opens, so only
        // its slot shows the Broken plate.
        breakVehicle(2, 10);
        openConvoy();

        // Slot i lists the unit saved at position i, and the third slot of each kind has no unit,
        // so it shows the empty frame.
        Assert.Equal(new[] { "Scout Buggy Level 1", "Pickup Level 2", "empty" }, m_vehicleSlots.Select(shown));
        Assert.Equal(new[] { "Flamer Level 1", "Welder Level 1", "empty" }, m_crewSlots.Select(shown));
        Assert.Equal(new[] { 0, 1, 2 }, m_vehicleSlots.Select(at));
        Assert.Equal(new[] { 0, 1, 2 }, m_crewSlots.Select(at));
        Assert.False(active(m_vehicleSlots[0], "Broken"));
        Assert.True(active(m_vehicleSlots[1], "Broken"));
        // Ten minutes left are priced at 50 in soft currency, as the coin icon shows; the first
        // repair case below pays this same 50.
        Assert.Equal("50", text(m_vehicleSlots[1], "Broken/Repair/Cost"));
        Assert.True(active(m_vehicleSlots[1], "Broken/Repair/Coin"));
    }

    [Fact]
    public void tappingASlotOpensThePickerWithTheConvoyMarkedAndTheChosenUnitIsSavedThereLeavingAnyOtherSlot()
    {
        openConvoy();

        // A tap outside the picker leaves it without a choice.
        click(m_vehicleSlots[2]);
        Assert.True(click(m_picker.transform.Find("Outside")));
        Assert.False(m_picker.activeSelf);

        click(m_vehicleSlots[2]);
        // One frame runs after the tap before the picker's cells are read.
        tick();

        Assert.True(m_picker.activeSelf);
        Assert.Equal(new[] { "Scout Buggy (in convoy)", "Pickup (in convoy)", "Hauler" }, offered());

        click(cell("Hauler"));

        Assert.False(m_picker.activeSelf);
        // Entries read elementId@possibleSlotId: the Hauler, vehicle 3, is written into slot 2 at
        // position 2, and the other two entries stay.
        Assert.Equal(new[] { "1@0", "2@1", "3@2" }, saved(VEHICLE));
        Assert.Equal("Hauler Level 1", shown(m_vehicleSlots[2]));
        // The analytics string lists name:level for each convoy vehicle in slot order.
        Assert.Equal("{Scout Buggy:1; Pickup:2; Hauler:1}", DBProvider.instance<I_UserDBProvider>().getAnalyticsData().Vehicles_in_convoy);

        // A crew member chosen from another slot moves: no unit is in the convoy twice.
        click(m_crewSlots[2]);
        tick();
        Assert.Equal(new[] { "Flamer (in convoy)", "Welder (in convoy)", "Shocker" }, offered());
        click(cell("Flamer"));

        // Flamer, already saved at slot 0, moves to slot 2, so slot 0's entry becomes -1@-1 rather
        // than holding it twice.
        Assert.Equal(new[] { "-1@-1", "2@1", "1@2" }, saved(CREW));
        Assert.Equal(new[] { "empty", "Welder Level 1", "Flamer Level 1" }, m_crewSlots.Select(shown));
        // Each slot's holder keeps its position; only what the slots show changes.
        Assert.Equal(new[] { 0, 1, 2 }, m_crewSlots.Select(at));
    }

    [Fact]
    public void draggingSnapsToTheNearestFreePositionOfTheSlotsKindAndTheDropSavesIt()
    {
        openConvoy();
        List<SoundEvents.Play> sounds = listen<SoundEvents.Play>();
        GameObject buggy = m_vehicleSlots[0].gameObject;

        // Pressing at (0.3, 0.2) grabs the Scout Buggy's slot, and only the first three positions,
        // the vehicle ones, become visible.
        pointer(new Vector2(0.3f, 0.2f), true);
        Assert.Equal(new[] { true, true, true, false, false, false }, m_positions.Select(visible));

        // Over the Pickup's position, which is taken: the free one beside it is nearer than the start.
        pointer(new Vector2(2.2f, 0f), true);
        // While the pointer is held, the slot's holder already stands on vehicle position 2.
        Assert.Equal(position(VEHICLE, 2), buggy.transform.parent.position);
        // Releasing away from any position keeps position 2: the drop saves 1@2 and clears slot
        // 0's entry.
        pointer(new Vector2(3.5f, 0.5f), false);

        Assert.Equal(new[] { "1@2", "2@1", "-1@-1" }, saved(VEHICLE));
        // Slot 0's holder now stands at position 2 and the empty slot 2's at position 0, so the
        // slots trade places while their order and contents stay.
        Assert.Equal(new[] { 2, 1, 0 }, m_vehicleSlots.Select(at));
        Assert.Equal(buggy.transform.parent.position, buggy.transform.position);
        Assert.Equal(new[] { "Scout Buggy Level 1", "Pickup Level 2", "empty" }, m_vehicleSlots.Select(shown));
        Assert.All(m_positions, p => Assert.False(visible(p)));

        // A crew member dropped far away takes the nearest free crew position, though a vehicle one is nearer.
        pointer(new Vector2(2f, -3f), true);
        Assert.Equal(new[] { false, false, false, true, true, true }, m_positions.Select(visible));
        pointer(new Vector2(5f, 40f), true);
        pointer(new Vector2(5f, 40f), false);

        // The Welder, from slot 1, is saved at crew position 2, and its old entry is cleared.
        Assert.Equal(new[] { "1@0", "2@2", "-1@-1" }, saved(CREW));
        Assert.Equal(new[] { 0, 2, 1 }, m_crewSlots.Select(at));
        // Each drag and each drop plays one sound of the unit's kind, in the order they happened.
        Assert.Equal(new[] { AudioIDs.DRAG_VEHICLE, AudioIDs.DROP_VEHICLE, AudioIDs.DRAG_CREW, AudioIDs.DROP_CREW }, sounds.Select(s => s.audioId));
    }

    /// <summary>
    /// Cases: the Pickup in slot 1 with 10 minutes left costs 50 coins, leaving 950. The Raider,
    /// made and put in slot 2 with 35 minutes left, costs 3 gems, leaving 47. With 960 spent first,
    /// the 40 coins left can't pay 50, so both balances and the broken state stay.
    /// </summary>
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

    // ---- what the player sees and does, and what the database holds ----

    private static Convoy convoyRow() => DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);

    /// <summary>
    /// Overwrites the slot's entry in the Convoy row's JSON with the vehicle at the position of the
    /// same id, then saves the row.
    /// </summary>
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

    /// <summary>
    /// World position of the position object of that kind and id; First throws when none matches.
    /// </summary>
    private Vector3 position(PossibleSlot.SlotType type, int id) => m_positions.First(p => p.slotType == type && p.slotId == id).transform.position;

    /// <summary>The id of the position the slot's holder stands at.</summary>
    private int at(ConvoySlot slot) => m_positions.First(p => p.slotType == slot.slotType && p.transform.position == slot.transform.parent.position).slotId;
    private static bool visible(PossibleSlot position) => position.GetComponent<MeshRenderer>().enabled;
    /// <summary>
    /// An empty slot reads "empty"; any other reads its name and level joined by a space, e.g.
    /// "Pickup Level 2".
    /// </summary>
    private static string shown(ConvoySlot slot) => active(slot, "Empty") ? "empty" : text(slot, "Name") + " " + text(slot, "Level");
    /// <summary>
    /// Picker cells in child order, each marked when its unit is in the convoy.
    /// </summary>
    private List<string> offered() => m_content.GetComponentsInChildren<GarageScrollElement>()
        .Select(c => text(c, "Name") + (active(c, "InConvoy") ? " (in convoy)" : "")).ToList();
}
