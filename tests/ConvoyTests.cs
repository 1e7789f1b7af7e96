using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConvoyTests : GameTest
{
    private const PossibleSlot.SlotType VEHICLE = PossibleSlot.SlotType.VEHICLE;
    private const PossibleSlot.SlotType CREW = PossibleSlot.SlotType.CREW;

    private GameObject m_assets;
    private ConvoyController m_convoy;
    private GameObject m_picker;
    private Transform m_content;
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
        Assert.Equal(new[] { "Scout Buggy (in convoy)", "Pickup (in convoy)", "Hauler" }, listed());

        click(cell("Hauler"));

        Assert.False(m_picker.activeSelf);
        Assert.Equal(new[] { "1@0", "2@1", "3@2" }, saved(VEHICLE));
        Assert.Equal("Hauler Level 1", shown(m_vehicleSlots[2]));
        Assert.Equal("{Scout Buggy:1; Pickup:2; Hauler:1}", DBProvider.instance<I_UserDBProvider>().getAnalyticsData().Vehicles_in_convoy);

        // A crew member chosen from another slot moves: no unit is in the convoy twice.
        click(m_crewSlots[2]);
        tick();
        Assert.Equal(new[] { "Flamer (in convoy)", "Welder (in convoy)", "Shocker" }, listed());
        click(cell("Flamer"));

        Assert.Equal(new[] { "-1@-1", "2@1", "1@2" }, saved(CREW));
        Assert.Equal(new[] { "empty", "Welder Level 1", "Flamer Level 1" }, m_crewSlots.Select(shown));
        Assert.Equal(new[] { 0, 1, 2 }, m_crewSlots.Select(at));
    }

    [Fact]
    public void draggingSnapsToTheNearestFreePositionOfTheSlotsKindTheDropSavesItAndADropFarFromAnyPutsItBack()
    {
        openConvoy();
        List<SoundEvents.Play> sounds = new List<SoundEvents.Play>();
        EventManager.Instance.AddListener<SoundEvents.Play>(sounds.Add);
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

    [Fact]
    public void theTestDragDelegatePutsEveryDroppedObjectBackWhereItsDragStarted()
    {
        TestDragAndDropDelegate drag = new GameObject("Drag").AddComponent<TestDragAndDropDelegate>();
        GameObject item = new GameObject("Item");
        item.transform.position = new Vector3(1f, 2f, 0f);

        Assert.Same(item, drag.getDragObjectForTarget(item));
        item.transform.position = new Vector3(5f, 5f, 0f);
        drag.endDraging(item, new Vector2(5f, 5f));

        Assert.Equal(new Vector3(1f, 2f, 0f), item.transform.position);
    }

    [Fact]
    public void aPrefabSlotPutsItsPrefabAtItsOriginAndWritesTheConfiguredFieldsOfItsComponents()
    {
        GameObject assets = new GameObject("Prefabs");
        assets.SetActive(false);
        GameObject prefab = child(assets, "RepairButton");
        add<tk2dUIItem>(prefab, "Button");
        PrefabSlot slot = set(new GameObject("Slot").AddComponent<PrefabSlot>(), "m_prefab", prefab);
        slot.transform.position = new Vector3(3f, 1f, 0f);
        JsonUtility.FromJsonOverwrite("{\"prefabConfigList\": [{\"componentName\": \"tk2dUIItem\", \"fieldName\": \"SendMessageOnClickMethodName\", \"stringValue\": \"onRepairClick\"}]}", slot);

        tick();

        tk2dUIItem button = slot.GetComponentInChildren<tk2dUIItem>();
        Assert.Equal(new Vector3(3f, 1f, 0f), button.transform.parent.position);
        Assert.Equal("onRepairClick", button.SendMessageOnClickMethodName);
    }

    // ---- the Convoy scene ----

    /// <summary>
    /// Builds the Convoy scene's objects as the scene holds them and runs its first frames: the
    /// positions (vehicles at y 0, crew at y -3, 2 apart), three vehicle and three crew slots each in
    /// a holder that stands at its position, the hidden picker scroll and the drag delegate.
    /// </summary>
    private void openConvoy()
    {
        m_assets = new GameObject("Prefabs");
        m_assets.SetActive(false);
        GameObject scene = new GameObject("Convoy");
        scene.SetActive(false);
        GameObject camera = child(scene, "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<tk2dCamera>();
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
        GameObject scroll = child(m_picker, "Scroll");
        ConvoyScrollDelegare scrollDelegate = scroll.AddComponent<ConvoyScrollDelegare>();
        m_content = child(scroll, "Content").transform;
        StaticScrollArea scrollArea = with(scroll.AddComponent<StaticScrollArea>(), "m_delegate", scrollDelegate, "m_content", m_content);
        with(scrollDelegate, "rowTemplate", rowPrefab(), "m_convoyController", m_convoy, "m_visibleAreaLengthMarker", child(scroll, "Bottom").transform);
        with(m_convoy, "m_pickerWindow", m_picker, "m_garageScroll", scrollArea, "m_scrollUIItem", scroll.AddComponent<tk2dUIItem>());
        m_drag = add<DragAndDropConvoySlotDelegate>(scene, "DragAndDrop");

        // The unit models are art: the asset's prefab references get a blank one.
        GameObject model = child(m_assets, "Model");
        model.AddComponent<UnitIconGunSpriteRef>().gunSprite = add<tk2dSprite>(model, "Gun");
        GarageItemSpriteSettings sprites = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
        for (int type = 1; type <= 5; type++)
        {
            sprites.setIconBodyPrefab(Math.Min(type, 3), model);
            sprites.setIconCrewPrefab(type, model);
        }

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

    private GarageScrollRow rowPrefab()
    {
        GarageScrollElement cell = add<GarageScrollElement>(m_assets, "Cell");
        button(cell.gameObject, cell.gameObject, "onClick");
        with(cell, "m_nameText", add<tk2dTextMesh>(cell.gameObject, "Name"), "m_levelText", add<tk2dTextMesh>(cell.gameObject, "Level"),
            "m_timerText", add<tk2dTextMesh>(cell.gameObject, "Timer"), "m_lockedState", child(cell.gameObject, "Locked"), "m_inConvoyMark", child(cell.gameObject, "InConvoy"));
        GarageScrollRow row = add<GarageScrollRow>(m_assets, "Row");
        tk2dUILayout layout = row.gameObject.AddComponent<tk2dUILayout>();
        layout.bMin = new Vector3(-4f, -1.5f, 0f);
        return with(row, "m_rowLayout", layout, "m_vehicleCellPrefab", cell, "m_crewCellPrefab", cell,
            "m_cellAnchors", Enumerable.Range(0, 5).Select(i => child(row.gameObject, "Anchor" + i).transform).ToArray());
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

    private static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    private static T add<T>(GameObject parent, string name) where T : Component => child(parent, name).AddComponent<T>();

    private static tk2dUIItem button(GameObject go, GameObject target, string method)
    {
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    // ---- what the player sees and does, and what the database holds ----

    private static Vehicle vehicle(int id) => DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, id);

    private static void breakVehicle(int id, int minutesLeft)
    {
        Vehicle broken = vehicle(id);
        broken.IsBroken = 1;
        broken.RecoverFinishTime = DateTime.Now.AddMinutes(minutesLeft).ToBinary();
        DBProvider.instance<I_DBProvider>().updateRowValue(broken);
    }

    private static Convoy convoyRow() => DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);

    private static void putVehicleInConvoy(int id, int slotId)
    {
        Convoy convoy = convoyRow();
        ConvoyData data = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);
        data.vehicleIdElements[slotId] = new ConvoyData.SlotData { elementId = id, possibleSlotId = slotId };
        convoy.ConvoyData = JsonUtility.ToJson(data);
        DBProvider.instance<I_DBProvider>().updateRowValue(convoy);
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
    private static string text(Component root, string path) => root.transform.Find(path).GetComponent<tk2dTextMesh>().text;
    private static bool active(Component root, string path) => root.transform.Find(path).gameObject.activeSelf;
    private static bool click(Component button) => button.GetComponent<tk2dUIItem>().simulateClick();
    private List<string> listed() => m_content.GetComponentsInChildren<GarageScrollElement>()
        .Select(c => text(c, "Name") + (active(c, "InConvoy") ? " (in convoy)" : "")).ToList();
    private GarageScrollElement cell(string name) => m_content.GetComponentsInChildren<GarageScrollElement>().First(c => text(c, "Name") == name);
}
