/*
 * Test base that assembles, in code, the object graphs the Garage, Crew and Convoy screens expect,
 * wiring serialized fields by name, and then reads texts, active flags and clicks back out by
 * hierarchy path. newScene must run first: it creates the prefab holder in m_assets that scroll,
 * rowPrefab and infoPrefab add their prefabs under. buildScreen or openConvoy then adds the
 * controller and calls scroll, which builds the row and text row prefabs; buildScreen also builds
 * the info popup prefab. The scene is activated only after every field is set. Each scroll call
 * overwrites m_content and m_scrollItem, so listed, cell and openInfo read the most recently built
 * scroll.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the objects the Garage, Crew and Convoy scenes share (a garage controller with its
/// scroll, rows, cells and info popup prefab) as the scenes hold them, and reads what the player
/// sees there.
/// </summary>
public abstract class GarageScene : GameTest
{
    /// <summary>
    /// Holder for every prefab built here; newScene sets it, and scroll, rowPrefab and infoPrefab
    /// add under it, so they fail if newScene has not run.
    /// </summary>
    protected GameObject m_assets;
    /// <summary>
    /// The scroll's Content transform; listed and cell walk its children, so they always see the
    /// last scroll built.
    /// </summary>
    protected Transform m_content;
    /// <summary>
    /// Set only by buildScreen; openConvoy leaves it unchanged.
    /// </summary>
    protected tk2dTextMesh m_unlockedTip;
    /// <summary>
    /// The tk2dUIItem on the scroll object; tests read its enabled flag to see whether scrolling is
    /// blocked while a popup is open.
    /// </summary>
    protected tk2dUIItem m_scrollItem;

    protected const PossibleSlot.SlotType VEHICLE = PossibleSlot.SlotType.VEHICLE;
    protected const PossibleSlot.SlotType CREW = PossibleSlot.SlotType.CREW;

    /// <summary>
    /// m_convoy and m_picker are set only by openConvoy.
    /// </summary>
    protected ConvoyController m_convoy;
    protected GameObject m_picker;
    /// <summary>
    /// The three lists are only appended to, by openConvoy; index order follows slot id 0..2, and
    /// positions hold vehicles at 0..2 and crew at 3..5.
    /// </summary>
    protected readonly List<VehicleSlot> m_vehicleSlots = new List<VehicleSlot>();
    protected readonly List<CrewSlot> m_crewSlots = new List<CrewSlot>();
    protected readonly List<PossibleSlot> m_positions = new List<PossibleSlot>();

    /// <summary>
    /// The scene, left inactive for the caller to finish, with its camera; the unit icons and the
    /// other prefabs go under an inactive holder.
    /// </summary>
    protected GameObject newScene(string name)
    {
        m_assets = inactive("Prefabs");
        blankUnitIcons(m_assets);
        GameObject scene = inactive(name);
        GameObject camera = child(scene, "Main Camera");
        // Unity's Camera.main finds a camera by the MainCamera tag.
        camera.tag = "MainCamera";
        camera.AddComponent<tk2dCamera>();
        return scene;
    }

    /// <summary>
    /// The controller's scroll under parent: its delegate reaches the controller through
    /// controllerField, and its rows make their cells from cellFields.
    /// </summary>
    protected void scroll<TDelegate>(GameObject parent, BaseGarageController controller, string controllerField, params string[] cellFields)
        where TDelegate : StaticScrollArea.StaticScrollAreaDelegate
    {
        GameObject scroll = child(parent, "Scroll");
        // The delegate is added before the StaticScrollArea so it already exists when the area's
        // m_delegate is pointed at it.
        TDelegate scrollDelegate = scroll.AddComponent<TDelegate>();
        StaticScrollArea scrollArea = scroll.AddComponent<StaticScrollArea>();
        m_scrollItem = scroll.AddComponent<tk2dUIItem>();
        // Overwrites m_content each time, so a second scroll replaces what listed and cell read.
        m_content = child(scroll, "Content").transform;
        set(scrollArea, "m_delegate", scrollDelegate);
        set(scrollArea, "m_content", m_content);
        set(scrollDelegate, "rowTemplate", rowPrefab(cellFields));
        // The text row is a separate prefab with a 0.5 high layout, a third of the 1.5 a cell row
        // gets in rowPrefab.
        GarageScrollTextRow textRow = add<GarageScrollTextRow>(m_assets, "TextRow");
        set(textRow, "m_rowLayout", layout(textRow.gameObject, 0.5f));
        set(textRow, "m_titleText", add<tk2dTextMesh>(textRow.gameObject, "Title"));
        set(scrollDelegate, "textRowTemplate", textRow);
        set(scrollDelegate, controllerField, controller);
        // The Bottom child, 8 units below the scroll, is the marker the delegate uses for the
        // length of its visible area.
        GameObject bottom = child(scroll, "Bottom");
        bottom.transform.localPosition = new Vector3(0f, -8f, 0f);
        set(scrollDelegate, "m_visibleAreaLengthMarker", bottom.transform);
        set(controller, "m_scrollUIItem", m_scrollItem);
        set(controller, "m_garageScroll", scrollArea);
    }

    /// <summary>
    /// The Garage or Crew screen: the scene with the controller, its scroll, unlocked tip, click
    /// zones and info popup prefab.
    /// </summary>
    protected TController buildScreen<TController, TDelegate, TInfo>(string sceneName, string controllerField, string cellField, out GameObject scene)
        where TController : BaseGarageController
        where TDelegate : StaticScrollArea.StaticScrollAreaDelegate
        where TInfo : BaseInfoPopupController
    {
        scene = newScene(sceneName);
        // The controller sits on its own child object named after its type, e.g.
        // "GarageController".
        TController controller = add<TController>(scene, typeof(TController).Name);
        // Garage and Crew rows take a single cell field, unlike the Convoy picker, which passes
        // two.
        scroll<TDelegate>(scene, controller, controllerField, cellField);
        m_unlockedTip = add<tk2dTextMesh>(scene, "UnlockedTip");
        set(controller, "m_afterClickZone", child(scene, "AfterClickZone"));
        set(controller, "m_afterClickInfoZone", child(scene, "AfterClickInfoZone"));
        set(controller, "m_unlockedTipText", m_unlockedTip);
        set(controller, "m_infoPrefab", infoPrefab<TInfo>());
        return controller;
    }

    /// <summary>
    /// A top panel button with its reminder script; returns the reminder's upgrade icon.
    /// </summary>
    protected static GameObject reminder<T>(GameObject scene, string name) where T : MonoBehaviour
    {
        // The button object gets the reminder script, and its UpgradeIcon child is the icon the
        // reminder shows or hides; tests read that icon's activeSelf.
        T reminder = add<T>(scene, name);
        GameObject icon = child(reminder.gameObject, "UpgradeIcon");
        set(reminder, "m_upgradedIcon", icon);
        return icon;
    }

    /// <summary>
    /// Builds the Convoy scene's objects as the scene holds them and runs its first frames: the
    /// positions (vehicles at y 0, crew at y -3, 2 apart), three vehicle and three crew slots each in
    /// a holder that stands at its position (a 1 x 1 collider on each slot), the hidden picker (its
    /// scroll, and the zone outside it that closes it) and the drag and drop driver with its delegate.
    /// </summary>
    protected void openConvoy()
    {
        GameObject scene = newScene("Convoy");
        m_convoy = add<ConvoyController>(scene, "ConvoyController");

        // Worked case: i = 4 gives CREW, slot id 1, name "CREWPosition1", position (2, -3, 0).
        for (int i = 0; i < 6; i++)
        {
            PossibleSlot.SlotType type = i < 3 ? VEHICLE : CREW;
            PossibleSlot position = with(add<PossibleSlot>(scene, type + "Position" + i % 3), "m_slotId", i % 3, "m_slotType", type);
            position.gameObject.AddComponent<MeshRenderer>();
            position.transform.position = new Vector3(2f * (i % 3), type == VEHICLE ? 0f : -3f, 0f);
            m_positions.Add(position);
        }
        // Each pass builds the vehicle and the crew slot with the same id, so both lists stay in
        // id order.
        for (int i = 0; i < 3; i++)
        {
            VehicleSlot vehicleSlot = slot<VehicleSlot>(scene, i, VEHICLE);
            GameObject broken = child(vehicleSlot.gameObject, "Broken");
            // The Repair button under Broken sends onRepairClick to the vehicle slot, and the cost
            // controller sits on that same button.
            RepairSkipCostButtonController cost = button(child(broken, "Repair"), vehicleSlot.gameObject, "onRepairClick").gameObject.AddComponent<RepairSkipCostButtonController>();
            // with returns the component it set, so skipRepairCostText can be assigned in the same
            // expression.
            with(cost, "m_iconGem", child(cost.gameObject, "Gem"), "m_iconCoin", child(cost.gameObject, "Coin")).skipRepairCostText = add<tk2dTextMesh>(cost.gameObject, "Cost");
            m_vehicleSlots.Add(with(vehicleSlot, "m_obgPosition", child(vehicleSlot.gameObject, "Model").transform, "m_brokenIcon", broken, "m_repairSkipCostButtonController", cost));
            CrewSlot crewSlot = slot<CrewSlot>(scene, i, CREW);
            m_crewSlots.Add(with(crewSlot, "m_previewSlot", child(crewSlot.gameObject, "Preview").transform));
        }

        // The picker is hidden before its scroll is built under it.
        m_picker = child(scene, "Picker");
        m_picker.SetActive(false);
        // Both cell fields receive the one shared cell prefab from rowPrefab.
        scroll<ConvoyScrollDelegare>(m_picker, m_convoy, "m_convoyController", "m_vehicleCellPrefab", "m_crewCellPrefab");
        set(m_convoy, "m_pickerWindow", m_picker);
        set(m_convoy, "m_afterClickZone", m_picker);
        button(child(m_picker, "Outside"), m_convoy.gameObject, "onAfterClickZoneClick");
        GameObject dragAndDrop = child(scene, "DragAndDrop");
        set(dragAndDrop.AddComponent<UIDragAndDrop.DragAndDropController>(), "m_dragAndDropDelegate", dragAndDrop.AddComponent<DragAndDropConvoySlotDelegate>());
        // Activation comes last so the components start with all fields already wired; two frames
        // then run.
        scene.SetActive(true);
        tick(2);
    }

    private T slot<T>(GameObject scene, int id, PossibleSlot.SlotType type) where T : ConvoySlot
    {
        // The holder is named from type and id, e.g. "VEHICLESlot0", and the slot itself is its
        // child "Slot".
        T slot = add<T>(child(scene, type + "Slot" + id), "Slot");
        // The slot is its own click target for onSlotClick, and the 2D collider goes on the same
        // object as the button.
        button(slot.gameObject, slot.gameObject, "onSlotClick").gameObject.AddComponent<BoxCollider2D>();
        return with(slot, "m_convoyController", m_convoy, "m_slotId", id, "m_slotType", type,
            "m_bgrEmpty", add<tk2dSprite>(slot.gameObject, "Empty"), "m_bgrTier", add<tk2dSprite>(slot.gameObject, "Tier"),
            "m_levelText", add<tk2dTextMesh>(slot.gameObject, "Level"), "m_nameText", add<tk2dTextMesh>(slot.gameObject, "Name"));
    }

    /// <summary>Sets serialized fields as the scene file would: name, value, name, value...</summary>
    protected static T with<T>(T component, params object[] fields)
    {
        // Arguments are read as name, value pairs; an odd count makes fields[i + 1] run past the
        // end and throw, and a name that is not a string fails the cast.
        for (int i = 0; i < fields.Length; i += 2)
        {
            set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    private GarageScrollRow rowPrefab(string[] cellFields)
    {
        // One cell prefab is built per row prefab and shared by every field in cellFields.
        GarageScrollElement cell = add<GarageScrollElement>(m_assets, "Cell");
        // The cell is its own button target, calling onClick on itself.
        button(cell.gameObject, cell.gameObject, "onClick");
        set(cell, "m_nameText", add<tk2dTextMesh>(cell.gameObject, "Name"));
        set(cell, "m_levelText", add<tk2dTextMesh>(cell.gameObject, "Level"));
        set(cell, "m_timerText", add<tk2dTextMesh>(cell.gameObject, "Timer"));
        set(cell, "m_lockedState", child(cell.gameObject, "Locked"));
        set(cell, "m_inConvoyMark", child(cell.gameObject, "InConvoy"));

        // Rows get a 1.5 high layout; five anchors follow, named Anchor0 to Anchor4.
        GarageScrollRow row = add<GarageScrollRow>(m_assets, "Row");
        set(row, "m_rowLayout", layout(row.gameObject, 1.5f));
        foreach (string cellField in cellFields)
        {
            set(row, cellField, cell);
        }
        set(row, "m_cellAnchors", Enumerable.Range(0, 5).Select(i => child(row.gameObject, "Anchor" + i).transform).ToArray());
        return row;
    }

    private T infoPrefab<T>() where T : BaseInfoPopupController
    {
        // The popup component goes on the root, so the buttons below that target root reach the
        // popup's handlers.
        GameObject root = child(m_assets, typeof(T).Name);
        T info = root.AddComponent<T>();

        ParametersVisualHolder holder = add<ParametersVisualHolder>(root, "Params");
        set(holder, "m_paramCellsList", Enumerable.Range(0, 6).Select(i => child(holder.gameObject, "Cell" + i)).ToList());
        set(info, "m_parametersVisualHolder", holder);
        // The ParameterVisual prefab lives under m_assets rather than the popup root.
        ParameterVisual param = add<ParameterVisual>(m_assets, "ParameterVisual");
        param.parametrIcon = add<tk2dSprite>(param.gameObject, "Icon");
        param.parametrName = add<tk2dTextMesh>(param.gameObject, "Name");
        param.paramsValueLayout = add<tk2dUILayoutContainerSizer>(param.gameObject, "Values");
        param.oldValue = add<tk2dTextMesh>(param.paramsValueLayout.gameObject, "Old");
        param.oldValueLayout = param.oldValue.gameObject.AddComponent<tk2dUILayout>();
        param.plusValue = add<tk2dTextMesh>(param.paramsValueLayout.gameObject, "Plus");
        param.plusValueLayout = param.plusValue.gameObject.AddComponent<tk2dUILayout>();
        param.animationComponent = param.plusValue.gameObject.AddComponent<Animation>();
        set(info, "m_parameterVisual", param);

        // The request plate prefab gets a 1 high layout and also lives under m_assets; the creator
        // that receives it sits on the popup root.
        UpgradeRequestPlate plate = add<UpgradeRequestPlate>(m_assets, "RequestPlate");
        layout(plate.gameObject, 1f);
        set(plate, "m_tierPlate", add<tk2dSprite>(plate.gameObject, "TierPlate"));
        set(plate, "m_icon", add<tk2dSprite>(plate.gameObject, "PartIcon"));
        set(plate, "m_icon2", add<tk2dSprite>(plate.gameObject, "VictoryIcon"));
        set(plate, "m_text", add<tk2dTextMesh>(plate.gameObject, "Count"));
        set(plate, "m_text2", add<tk2dTextMesh>(plate.gameObject, "Count2"));
        set(plate, "m_notEnoughColor", Color.red);
        RequestPlateCreator creator = add<RequestPlateCreator>(root, "PlateCreator");
        set(creator, "m_upgradeRequestPlate", plate);
        set(info, "m_requestPlateCreator", creator);

        // plates reads this holder's Plates sizer, so its layout items are the requirement plates
        // in display order.
        UpgradeRequestPlateHolder plates = add<UpgradeRequestPlateHolder>(root, "Requirements");
        tk2dUILayoutContainerSizer plateLayout = add<tk2dUILayoutContainerSizer>(plates.gameObject, "Plates");
        set(plates, "m_plateLayout", plateLayout);
        set(plates, "m_centerLayout", plateLayout.gameObject.AddComponent<tk2dUICenterLayout>());
        set(plates, "m_costText", add<tk2dTextMesh>(plates.gameObject, "Cost"));
        set(info, "m_upgradeRequestPlateHolder", plates);
        set(info, "m_upgradeRequestNormalPosition", child(root, "RequirementsPosition").transform);

        TierPlateHolder tier = add<TierPlateHolder>(root, "TierPlate");
        tier.tierPlate = add<tk2dSprite>(tier.gameObject, "Plate");
        tier.nameText = add<tk2dTextMesh>(tier.gameObject, "Name");
        tier.levelText = add<tk2dTextMesh>(tier.gameObject, "Level");
        tier.rarityText = add<tk2dTextMesh>(tier.gameObject, "Rarity");
        set(info, "m_tierPlateHolder", tier);
        set(info, "m_iconObj", child(root, "Icon").transform);
        set(info, "m_descriptionText", add<tk2dTextMesh>(root, "Description"));

        // The damaged plate holds the repair countdown and a repair skip button whose cost
        // controller shows Gem or Coin with the price text.
        GameObject damaged = child(root, "DamagedPlate");
        set(info, "m_damagedPlate", damaged);
        set(info, "m_repairingTimeText", add<tk2dTextMesh>(damaged, "RepairTime"));
        tk2dUIItem repair = button(child(damaged, "RepairSkip"), root, "onRepairSkipButtonClick");
        RepairSkipCostButtonController repairCost = repair.gameObject.AddComponent<RepairSkipCostButtonController>();
        set(repairCost, "m_iconGem", child(repair.gameObject, "Gem"));
        set(repairCost, "m_iconCoin", child(repair.gameObject, "Coin"));
        repairCost.skipRepairCostText = add<tk2dTextMesh>(repair.gameObject, "Cost");
        set(info, "m_repairSkipCostButtonController", repairCost);

        // The upgrade button's sliced sprite is the only sprite the GrayScaleObjects component is
        // given.
        tk2dUIItem upgrade = button(child(root, "UpgradeButton"), root, "onUpgradeButtonClick");
        set(info, "m_upgradeButtonUIElement", upgrade);
        set(info, "m_upgradeButtonSprite", upgrade.gameObject.AddComponent<tk2dSlicedSprite>());
        GrayScaleObjects gray = root.AddComponent<GrayScaleObjects>();
        set(gray, "m_sprites", new List<tk2dBaseSprite> { upgrade.GetComponent<tk2dSlicedSprite>() });
        set(info, "m_grayScaleObjects", gray);
        set(info, "m_activeUpgradeTextColor", Color.white);
        set(info, "m_deActiveUpgradeTextColor", Color.red);
        // Skip, Finish and Back, like Upgrade and RepairSkip, send their handlers to the popup
        // root.
        tk2dUIItem skip = button(child(root, "SkipButton"), root, "onUpgradeSkipButtonClick");
        set(info, "m_skipButtonUIElement", skip);
        set(info, "m_skipButtonCostText", add<tk2dTextMesh>(skip.gameObject, "Cost"));
        set(info, "m_skipButtonTimerText", add<tk2dTextMesh>(skip.gameObject, "Timer"));
        tk2dUIItem finish = button(child(root, "FinishButton"), root, "onUpgradeFinishButtonClick");
        set(info, "m_finishUpgardeButtonUIElement", finish);
        tk2dUIItem back = button(child(root, "BackButton"), root, "onBackClick");
        set(info, "m_backButtonUIElement", back);
        return info;
    }

    /// <summary>
    /// The box is 8 wide and hangs down from the origin; with height 1.5, bMin is (-4, -1.5, 0) and
    /// bMax is (4, 0, 0).
    /// </summary>
    protected static tk2dUILayout layout(GameObject go, float height)
    {
        tk2dUILayout l = go.AddComponent<tk2dUILayout>();
        l.bMin = new Vector3(-4f, -height, 0f);
        l.bMax = new Vector3(4f, 0f, 0f);
        return l;
    }

    // ---- what the player sees and does ----

    protected static string text(Component root, string path) => root.transform.Find(path).GetComponent<tk2dTextMesh>().text;

    /// <summary>
    /// Reads activeSelf, so a child of a hidden parent still reads true if its own flag is set.
    /// </summary>
    protected static bool active(Component root, string path) => root.transform.Find(path).gameObject.activeSelf;

    /// <summary>
    /// Returns simulateClick's result; tests assert false where a click should be refused, such as
    /// a disabled upgrade button.
    /// </summary>
    protected static bool click(Component button) => button.GetComponent<tk2dUIItem>().simulateClick();

    protected static bool click(Component root, string path) => click(root.transform.Find(path));

    /// <summary>
    /// The scroll's cells top to bottom: unit names, "(locked)" on locked ones, "|" for the text row.
    /// </summary>
    protected List<string> listed()
    {
        List<string> names = new List<string>();
        // Iterating a Transform visits its direct children in sibling order, i.e. the rows top to
        // bottom.
        foreach (Transform item in m_content)
        {
            // A text row adds "|" before whatever cells it holds, as in "Hauler", "|", "Raider
            // (locked)".
            if (item.GetComponent<GarageScrollTextRow>() != null)
            {
                names.Add("|");
            }
            // GetComponentsInChildren without includeInactive skips inactive objects, so hidden
            // cells are not listed.
            foreach (GarageScrollElement cell in item.GetComponentsInChildren<GarageScrollElement>())
            {
                names.Add(text(cell, "Name") + (active(cell, "Locked") ? " (locked)" : ""));
            }
        }
        return names;
    }

    /// <summary>
    /// First throws when no cell has that name and returns the topmost one when several do.
    /// </summary>
    protected GarageScrollElement cell(string name) => m_content.GetComponentsInChildren<GarageScrollElement>().First(c => text(c, "Name") == name);

    /// <summary>
    /// Taps the unit's cell and runs the frame in which the popup starts.
    /// </summary>
    protected T openInfo<T>(string name) where T : BaseInfoPopupController
    {
        click(cell(name));
        tick();
        // FindObjectOfType ignores inactive objects, so the prefab under the inactive holder is
        // not returned, only a live popup.
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Each stat row as "NAME value +gain", the gain left out when blank.
    /// </summary>
    protected static List<string> stats(BaseInfoPopupController info) => Enumerable.Range(0, 6)
        .Select(i => info.transform.Find("Params/Cell" + i).GetComponentInChildren<ParameterVisual>())
        .Where(p => p != null)
        .Select(p => string.Join(" ", new[] { p.parametrName.text, p.oldValue.text, p.plusValue.text }.Where(s => !string.IsNullOrWhiteSpace(s))))
        .ToList();

    /// <summary>
    /// Each layout item's Count text, in layout order, e.g. "6/2", "2/2", "3/1".
    /// </summary>
    protected static List<string> plates(BaseInfoPopupController info) => info.transform.Find("Requirements/Plates").GetComponent<tk2dUILayoutContainerSizer>()
        .layoutItems.Select(i => text(i.gameObj.transform, "Count")).ToList();
}
