using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
    private static readonly string[] allVehicles = { "Scout Buggy", "Pickup", "Hauler", "|", "Raider (locked)", "Gunner (locked)", "Juggernaut (locked)" };

    private GameObject m_assets;
    private GarageController m_garage;
    private Transform m_content;
    private tk2dTextMesh m_unlockedTip;
    private tk2dUIItem m_scrollItem;
    private GameObject m_garageIcon;
    private readonly Dictionary<GarageFilter.FilterType, GarageFilter> m_filters = new Dictionary<GarageFilter.FilterType, GarageFilter>();

    public GarageTests()
    {
        PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 1);
    }

    [Fact]
    public void theGarageListsTheOpenVehiclesThenTheLockedOnesAndAFilterShowsOnlyItsClass()
    {
        openGarage();

        Assert.Equal("UNLOCKED 3/6", m_unlockedTip.text);
        Assert.Equal(allVehicles, listed());
        Assert.True(active(cell("Pickup"), "InConvoy"));
        Assert.False(active(cell("Hauler"), "InConvoy"));

        click(m_filters[GarageFilter.FilterType.HEAVY]);
        Assert.Equal(new[] { "Hauler", "|", "Juggernaut (locked)" }, listed());

        click(m_filters[GarageFilter.FilterType.LITE]);
        Assert.Equal(new[] { "Scout Buggy", "|", "Raider (locked)" }, listed());
        Assert.False(m_filters[GarageFilter.FilterType.HEAVY].state);

        click(m_filters[GarageFilter.FilterType.LITE]);
        Assert.Equal(allVehicles, listed());
        Assert.Equal("UNLOCKED 3/6", m_unlockedTip.text);
    }

    [Fact]
    public void tappingAVehicleOpensItsInfoWithStatsTheirNextLevelGainsAndTheRequirementPlates()
    {
        Vehicle pickup = vehicle(2);
        pickup.VictoriesCount = 2;
        DBProvider.instance<I_DBProvider>().updateRowValue(pickup);
        openGarage();

        VehicleInfoController info = openInfo("Pickup");

        Assert.False(m_scrollItem.enabled);
        Assert.Equal("Pickup", text(info, "TierPlate/Name"));
        Assert.Equal("2", text(info, "TierPlate/Level"));
        Assert.Equal("COMMON", text(info, "TierPlate/Rarity"));
        Assert.Equal("A farm pickup whose flamethrower sets targets on fire. ", text(info, "Description"));
        Assert.Equal(new[] { "HP 130 +10", "BUMP FORCE 13 +1", "DAMAGE 7 +1", "DPS 7 +1", "RANGE 3", "BURN 14 +6" }, stats(info));
        Assert.Equal(new[] { "6/2", "2/2", "3/1" }, plates(info));
        Assert.Equal("200", text(info, "Requirements/Cost"));

        click(info, "BackButton");

        Assert.True(info == null);
        Assert.True(m_scrollItem.enabled);
    }

    [Fact]
    public void upgradingSpendsTheRequirementsStartsTheTimerAndFinishingRaisesTheLevelAndStats()
    {
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");

        Assert.True(click(info, "UpgradeButton"));
        tick(3);

        Assert.Equal(900, player().SoftCurrency);
        Assert.Equal(4, PartsDBHelper.getPart(0, 1).Qty);
        Assert.Equal(2, PartsDBHelper.getPart(0, 4).Qty);
        Assert.Equal(0, vehicle(1).VictoriesCount);
        Assert.True(active(info, "SkipButton"));
        Assert.False(active(info, "UpgradeButton"));
        Assert.Equal("00:59", text(info, "SkipButton/Timer"));
        Assert.Equal("00:59", text(cell("Scout Buggy"), "Timer"));

        // A minute later the timer has ended.
        Vehicle buggy = vehicle(1);
        buggy.UpgradeFinishTime = DateTime.Now.AddSeconds(-1).ToBinary();
        DBProvider.instance<I_DBProvider>().updateRowValue(buggy);
        click(info, "BackButton");
        info = openInfo("Scout Buggy");
        tick(3);
        Assert.True(active(info, "FinishButton"));

        click(info, "FinishButton");

        Assert.Equal(2, vehicle(1).Level);
        Assert.Equal(20, player().XP);
        Assert.Equal("2", text(info, "TierPlate/Level"));
        Assert.Equal(new[] { "HP 90", "BUMP FORCE 9", "DAMAGE 11", "DPS 22", "RANGE 4" }, stats(info));
        Assert.Equal("Level 2", text(cell("Scout Buggy"), "Level"));
    }

    [Fact]
    public void skippingPaysTheHardCurrencyPriceShownAndFinishesTheUpgradeAtOnce()
    {
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");
        click(info, "UpgradeButton");
        tick(3);
        Assert.Equal("1", text(info, "SkipButton/Cost"));

        click(info, "SkipButton");

        Assert.Equal(49, player().HardCurrency);
        Assert.Equal(1, vehicle(1).IsUpgraded);
        Assert.Equal(0L, vehicle(1).UpgradeFinishTime);
        Assert.True(active(info, "FinishButton"));
        Assert.False(active(info, "SkipButton"));
    }

    [Fact]
    public void withoutTheVictoriesTheUpgradeButtonIsDisabledAndShortOfCoinsItSpendsNothing()
    {
        openGarage();
        VehicleInfoController hauler = openInfo("Hauler");

        Assert.Equal(new[] { "6/2", "0/1", "3/1" }, plates(hauler));
        Assert.False(click(hauler, "UpgradeButton"));
        click(hauler, "BackButton");

        UserDBHelper.trySpendPlayerSoftCorrency(950);
        VehicleInfoController buggy = openInfo("Scout Buggy");

        Assert.Equal(Color.red, buggy.transform.Find("Requirements/Cost").GetComponent<tk2dTextMesh>().color);
        Assert.True(click(buggy, "UpgradeButton"));
        Assert.Equal(50, player().SoftCurrency);
        Assert.Equal(0L, vehicle(1).UpgradeFinishTime);
        Assert.True(active(buggy, "UpgradeButton"));
    }

    [Fact]
    public void duringTheTutorialFinishingAnUpgradeClosesTheInfoPopup()
    {
        PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");
        click(info, "UpgradeButton");
        tick(3);
        click(info, "SkipButton");

        click(info, "FinishButton");

        Assert.True(info == null);
        Assert.Equal(2, vehicle(1).Level);
    }

    [Theory]
    [InlineData(1, "Scout Buggy", 10, "09:59", false, "30", 970, 50)]
    [InlineData(4, "Raider", 35, "34:59", true, "3", 1000, 47)]
    public void aBrokenVehicleShowsItsRepairCountdownAndSkippingPaysThePriceAndRepairsIt(int id, string name, int minutesLeft, string countdown, bool inGems, string price, int soft, int hard)
    {
        // The Raider is unlocked first; the Scout Buggy is the player's already.
        MapDBHelper.createNewVehicleOfType(id);
        Vehicle broken = vehicle(id);
        broken.IsBroken = 1;
        broken.RecoverFinishTime = DateTime.Now.AddMinutes(minutesLeft).ToBinary();
        DBProvider.instance<I_DBProvider>().updateRowValue(broken);
        List<UpdateRepairStateEvent> repaired = new List<UpdateRepairStateEvent>();
        EventManager.Instance.AddListener<UpdateRepairStateEvent>(repaired.Add);
        openGarage();

        VehicleInfoController info = openInfo(name);
        tick(3);

        Assert.True(active(info, "DamagedPlate"));
        Assert.Equal(countdown, text(info, "DamagedPlate/RepairTime"));
        Assert.Equal(price, text(info, "DamagedPlate/RepairSkip/Cost"));
        Assert.Equal(inGems, active(info, "DamagedPlate/RepairSkip/Gem"));
        Assert.Equal(!inGems, active(info, "DamagedPlate/RepairSkip/Coin"));

        click(info, "DamagedPlate/RepairSkip");

        Assert.Equal(soft, player().SoftCurrency);
        Assert.Equal(hard, player().HardCurrency);
        Assert.Equal(0, vehicle(id).IsBroken);
        Assert.False(active(info, "DamagedPlate"));
        Assert.Single(repaired);
    }

    [Fact]
    public void theGarageIconShowsWhileAVehicleCanBeUpgradedOrWaitsToFinishItsUpgrade()
    {
        openGarage();
        Assert.True(m_garageIcon.activeSelf);

        VehicleInfoController info = openInfo("Scout Buggy");
        click(info, "UpgradeButton");
        Assert.False(m_garageIcon.activeSelf);

        tick(3);
        click(info, "SkipButton");
        Assert.True(m_garageIcon.activeSelf);

        click(info, "FinishButton");
        Assert.False(m_garageIcon.activeSelf);
    }

    [Fact]
    public void theGarageIconFollowsSoftCurrencyAndPartChanges()
    {
        openGarage();

        UserDBHelper.trySpendPlayerSoftCorrency(950);
        Assert.False(m_garageIcon.activeSelf);

        UserDBHelper.addSoftCurrency(50);
        Assert.True(m_garageIcon.activeSelf);

        PartsDBHelper.spendPart(0, 4, 3);
        Assert.False(m_garageIcon.activeSelf);
    }

    [Fact]
    public void theOpenAllVehiclesDebugButtonGivesThePlayerEveryLockedVehicle()
    {
        GameObject debug = new GameObject("OpenAllVehicles");
        debug.AddComponent<OpenAllVehicles>();
        tk2dUIItem debugButton = debug.AddComponent<tk2dUIItem>();
        debugButton.sendMessageTarget = debug;
        debugButton.SendMessageOnClickMethodName = "openAllVehicles";

        debugButton.simulateClick();
        openGarage();

        Assert.Equal("UNLOCKED 6/6", m_unlockedTip.text);
        Assert.Equal(new[] { "Scout Buggy", "Pickup", "Hauler", "Raider", "Gunner", "Juggernaut" }, listed());
        Assert.Equal(1, vehicle(6).Level);
    }

    // ---- the Garage scene ----

    /// <summary>
    /// Builds the Garage scene's objects as the scene holds them (prefabs under an inactive holder)
    /// and runs its first frames.
    /// </summary>
    private void openGarage()
    {
        m_assets = new GameObject("Prefabs");
        m_assets.SetActive(false);
        GameObject scene = new GameObject("Garage");
        scene.SetActive(false);

        GameObject camera = child(scene, "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<tk2dCamera>();

        m_garage = add<GarageController>(scene, "GarageController");
        GameObject scroll = child(scene, "Scroll");
        VehicleScrollDelegare scrollDelegate = scroll.AddComponent<VehicleScrollDelegare>();
        StaticScrollArea scrollArea = scroll.AddComponent<StaticScrollArea>();
        m_scrollItem = scroll.AddComponent<tk2dUIItem>();
        m_content = child(scroll, "Content").transform;
        set(scrollArea, "m_delegate", scrollDelegate);
        set(scrollArea, "m_content", m_content);
        set(scrollDelegate, "rowTemplate", rowPrefab());
        GarageScrollTextRow textRow = add<GarageScrollTextRow>(m_assets, "TextRow");
        set(textRow, "m_rowLayout", layout(textRow.gameObject, 0.5f));
        set(textRow, "m_titleText", add<tk2dTextMesh>(textRow.gameObject, "Title"));
        set(scrollDelegate, "textRowTemplate", textRow);
        set(scrollDelegate, "m_garageController", m_garage);
        GameObject bottom = child(scroll, "Bottom");
        bottom.transform.localPosition = new Vector3(0f, -8f, 0f);
        set(scrollDelegate, "m_visibleAreaLengthMarker", bottom.transform);

        m_unlockedTip = add<tk2dTextMesh>(scene, "UnlockedTip");
        set(m_garage, "m_scrollUIItem", m_scrollItem);
        set(m_garage, "m_garageScroll", scrollArea);
        set(m_garage, "m_afterClickZone", child(scene, "AfterClickZone"));
        set(m_garage, "m_afterClickInfoZone", child(scene, "AfterClickInfoZone"));
        set(m_garage, "m_unlockedTipText", m_unlockedTip);
        set(m_garage, "m_infoPrefab", infoPrefab());

        m_filters.Clear();
        foreach (GarageFilter.FilterType type in new[] { GarageFilter.FilterType.LITE, GarageFilter.FilterType.MEDIUM, GarageFilter.FilterType.HEAVY })
        {
            GarageFilter filter = add<GarageFilter>(scene, "Filter" + type);
            button(filter.gameObject, filter.gameObject, "onFilterClick");
            set(filter, "m_garageController", m_garage);
            set(filter, "m_filterType", type);
            set(filter, "m_activeStateGraphic", child(filter.gameObject, "On"));
            set(filter, "m_noActiveStateGraphic", child(filter.gameObject, "Off"));
            m_filters[type] = filter;
        }

        GarageScreenReminder reminder = add<GarageScreenReminder>(scene, "TopPanelGarageButton");
        m_garageIcon = child(reminder.gameObject, "UpgradeIcon");
        set(reminder, "m_upgradedIcon", m_garageIcon);

        // The body icons are art: the asset's prefab references get a blank icon.
        GameObject bodyIcon = child(m_assets, "BodyIcon");
        bodyIcon.AddComponent<UnitIconGunSpriteRef>().gunSprite = add<tk2dSprite>(bodyIcon, "Gun");
        GarageItemSpriteSettings sprites = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
        for (int body = 1; body <= 3; body++)
        {
            sprites.setIconBodyPrefab(body, bodyIcon);
        }

        scene.SetActive(true);
        tick(2);
    }

    private GarageScrollRow rowPrefab()
    {
        GarageScrollElement cell = add<GarageScrollElement>(m_assets, "VehicleCell");
        button(cell.gameObject, cell.gameObject, "onClick");
        set(cell, "m_nameText", add<tk2dTextMesh>(cell.gameObject, "Name"));
        set(cell, "m_levelText", add<tk2dTextMesh>(cell.gameObject, "Level"));
        set(cell, "m_timerText", add<tk2dTextMesh>(cell.gameObject, "Timer"));
        set(cell, "m_lockedState", child(cell.gameObject, "Locked"));
        set(cell, "m_inConvoyMark", child(cell.gameObject, "InConvoy"));

        GarageScrollRow row = add<GarageScrollRow>(m_assets, "Row");
        set(row, "m_rowLayout", layout(row.gameObject, 1.5f));
        set(row, "m_vehicleCellPrefab", cell);
        set(row, "m_cellAnchors", Enumerable.Range(0, 5).Select(i => child(row.gameObject, "Anchor" + i).transform).ToArray());
        return row;
    }

    private VehicleInfoController infoPrefab()
    {
        GameObject root = child(m_assets, "VehicleInfo");
        VehicleInfoController info = root.AddComponent<VehicleInfoController>();

        ParametersVisualHolder holder = add<ParametersVisualHolder>(root, "Params");
        set(holder, "m_paramCellsList", Enumerable.Range(0, 6).Select(i => child(holder.gameObject, "Cell" + i)).ToList());
        set(info, "m_parametersVisualHolder", holder);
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

        GameObject damaged = child(root, "DamagedPlate");
        set(info, "m_damagedPlate", damaged);
        set(info, "m_repairingTimeText", add<tk2dTextMesh>(damaged, "RepairTime"));
        tk2dUIItem repair = button(child(damaged, "RepairSkip"), root, "onRepairSkipButtonClick");
        RepairSkipCostButtonController repairCost = repair.gameObject.AddComponent<RepairSkipCostButtonController>();
        set(repairCost, "m_iconGem", child(repair.gameObject, "Gem"));
        set(repairCost, "m_iconCoin", child(repair.gameObject, "Coin"));
        repairCost.skipRepairCostText = add<tk2dTextMesh>(repair.gameObject, "Cost");
        set(info, "m_repairSkipCostButtonController", repairCost);

        tk2dUIItem upgrade = button(child(root, "UpgradeButton"), root, "onUpgradeButtonClick");
        set(info, "m_upgradeButtonUIElement", upgrade);
        set(info, "m_upgradeButtonSprite", upgrade.gameObject.AddComponent<tk2dSlicedSprite>());
        GrayScaleObjects gray = root.AddComponent<GrayScaleObjects>();
        set(gray, "m_sprites", new List<tk2dBaseSprite> { upgrade.GetComponent<tk2dSlicedSprite>() });
        set(info, "m_grayScaleObjects", gray);
        set(info, "m_activeUpgradeTextColor", Color.white);
        set(info, "m_deActiveUpgradeTextColor", Color.red);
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

    private static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    private static T add<T>(GameObject parent, string name) where T : Component => child(parent, name).AddComponent<T>();

    /// <summary>
    /// A touchable item sending its click to the target as the inspector's SendMessage setting does.
    /// </summary>
    private static tk2dUIItem button(GameObject go, GameObject target, string method)
    {
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    private static tk2dUILayout layout(GameObject go, float height)
    {
        tk2dUILayout l = go.AddComponent<tk2dUILayout>();
        l.bMin = new Vector3(-4f, -height, 0f);
        l.bMax = new Vector3(4f, 0f, 0f);
        return l;
    }

    // ---- what the player sees and does ----

    private static Vehicle vehicle(int id) => DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, id);

    private static string text(Component root, string path) => root.transform.Find(path).GetComponent<tk2dTextMesh>().text;

    private static bool active(Component root, string path) => root.transform.Find(path).gameObject.activeSelf;

    private static bool click(Component button) => button.GetComponent<tk2dUIItem>().simulateClick();

    private static bool click(Component root, string path) => click(root.transform.Find(path));

    /// <summary>
    /// The scroll's cells top to bottom: vehicle names, "(locked)" on locked ones, "|" for the text row.
    /// </summary>
    private List<string> listed()
    {
        List<string> names = new List<string>();
        foreach (Transform item in m_content)
        {
            if (item.GetComponent<GarageScrollTextRow>() != null)
            {
                names.Add("|");
            }
            foreach (GarageScrollElement cell in item.GetComponentsInChildren<GarageScrollElement>())
            {
                names.Add(text(cell, "Name") + (active(cell, "Locked") ? " (locked)" : ""));
            }
        }
        return names;
    }

    private GarageScrollElement cell(string name) => m_content.GetComponentsInChildren<GarageScrollElement>().First(c => text(c, "Name") == name);

    /// <summary>
    /// Taps the vehicle's cell and runs the frame in which the popup starts.
    /// </summary>
    private VehicleInfoController openInfo(string name)
    {
        click(cell(name));
        tick();
        return UnityEngine.Object.FindObjectOfType<VehicleInfoController>();
    }

    /// <summary>
    /// Each stat row as "NAME value +gain", the gain left out when blank.
    /// </summary>
    private static List<string> stats(VehicleInfoController info) => Enumerable.Range(0, 6)
        .Select(i => info.transform.Find("Params/Cell" + i).GetComponentInChildren<ParameterVisual>())
        .Where(p => p != null)
        .Select(p => string.Join(" ", new[] { p.parametrName.text, p.oldValue.text, p.plusValue.text }.Where(s => !string.IsNullOrWhiteSpace(s))))
        .ToList();

    private static List<string> plates(VehicleInfoController info) => info.transform.Find("Requirements/Plates").GetComponent<tk2dUILayoutContainerSizer>()
        .layoutItems.Select(i => text(i.gameObj.transform, "Count")).ToList();
}
