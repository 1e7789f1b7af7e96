using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AreasMapTests : GameTest
{
    /// <summary>One area's icon as the AreasMap scene holds it; the capital is the tap target.</summary>
    private class AreaIcon
    {
        public AreaIconModel model;
        public GameObject locked, convoy;
        public tk2dTextMesh name, unlockLevel;
        public tk2dSprite picture;
        public tk2dUIItem capital;
    }

    private static readonly Color s_pictureColor = new Color(1f, 0.5f, 0f);

    private AreaIcon[] m_icons;
    private GameObject m_prefabs, m_popupLayer, m_infoPopupLayer, m_rewardPanel;
    private tk2dUILayoutContainerSizer m_rewardList;
    private tk2dUIItem m_background, m_abandonButton;

    /// <summary>Prefabs live under an inactive holder, so they stay out of the scene until instantiated.</summary>
    private GameObject prefab(string name)
    {
        return child(m_prefabs, name);
    }

    /// <summary>Presses the button under root that calls the given handler.</summary>
    private static void press(GameObject root, string method)
    {
        Assert.True(root.GetComponentsInChildren<tk2dUIItem>().Single(i => i.SendMessageOnClickMethodName == method).simulateClick());
    }

    /// <summary>A popup prefab: its controller, which destroys m_popupObject on close, and its buttons.</summary>
    private GameObject popupPrefab<T>(string name, params string[] methods) where T : MonoBehaviour
    {
        GameObject popup = prefab(name);
        set(popup.AddComponent<T>(), "m_popupObject", popup);
        foreach (string method in methods)
        {
            button(child(popup, method), popup, method);
        }
        return popup;
    }

    private static bool grey(tk2dSprite sprite)
    {
        return sprite.color.r == sprite.color.g && sprite.color.g == sprite.color.b;
    }

    private AreaIcon areaIcon(int areaId)
    {
        AreaIcon icon = new AreaIcon();
        GameObject root = inactive("AreaIcon" + areaId);
        icon.model = set(root.AddComponent<AreaIconModel>(), "m_areaId", areaId);
        root.AddComponent<LocationPanelModel>();
        icon.locked = child(root, "Lock");
        icon.convoy = child(root, "Convoy");
        icon.name = add<tk2dTextMesh>(root, "Name");
        icon.unlockLevel = add<tk2dTextMesh>(root, "UnlockLevel");
        icon.unlockLevel.text = "Level {0}";
        GameObject capital = child(root, "Capital");
        icon.picture = capital.AddComponent<tk2dSprite>();
        icon.picture.color = s_pictureColor;
        GrayScaleObjects gray = set(root.AddComponent<GrayScaleObjects>(), "m_sprites", new List<tk2dBaseSprite> { icon.picture });
        AreaIconView view = root.AddComponent<AreaIconView>();
        set(view, "m_areaIconModel", icon.model);
        set(view, "m_lockedIconObject", icon.locked);
        set(view, "m_grayScaleObjects", gray);
        set(view, "m_convoyIconObject", icon.convoy);
        set(view, "m_areaNameText", icon.name);
        set(view, "m_capitalCityVisualization", capital.AddComponent<CapitalCityVisualization>());
        AreaUnlockLevelView unlockLevel = set(root.AddComponent<AreaUnlockLevelView>(), "m_areaIconModel", icon.model);
        set(unlockLevel, "m_text", icon.unlockLevel);
        set(capital.AddComponent<AreaIconController>(), "m_areaIconModel", icon.model);
        icon.capital = button(capital, capital, "areaIconControllerClick");
        root.SetActive(true);
        return icon;
    }

    /// <summary>
    /// The AreasMap scene: the area icons, the map controller with its popup layer, the info popup
    /// layer, the exclusive reward panel, the empty map behind them and the abandon button.
    /// </summary>
    private void buildAreasMap()
    {
        m_prefabs = inactive("Prefabs");
        m_icons = new[] { areaIcon(1), areaIcon(2), areaIcon(3) };

        GameObject infoPopup = popupPrefab<AreaInfoPopupView>("AreaInfoPopup", "closePopup");
        AreaIconModel popupModel = infoPopup.AddComponent<AreaIconModel>();
        AreaInfoPopupView popupView = infoPopup.GetComponent<AreaInfoPopupView>();
        set(popupView, "m_areaIconModel", popupModel);
        set(popupView, "m_areaName", add<tk2dTextMesh>(infoPopup, "Name"));
        set(popupView, "m_capitalCityDescription", add<tk2dTextMesh>(infoPopup, "Description"));
        set(popupView, "m_cargoRewardAmount", add<tk2dTextMesh>(infoPopup, "CargoAmount"));
        set(popupView, "m_cargoRewradTypeSprite", add<tk2dSprite>(infoPopup, "CargoIcon"));
        GameObject enter = child(infoPopup, "Enter");
        set(enter.AddComponent<EnterAreaButton>(), "m_areaIconModel", popupModel);
        button(enter, enter, "enterArea");
        m_infoPopupLayer = inactive("AreaInfoPopupLayer");
        set(m_infoPopupLayer.AddComponent<AreaInfoPopupManager>(), "areaInfoPopupPrefab", infoPopup);
        m_infoPopupLayer.SetActive(true);

        blankUnitIcons(m_prefabs);
        GameObject slot = prefab("RewardSlot");
        slot.AddComponent<tk2dUILayout>();
        set(slot.AddComponent<AreaRewardSlotView>(), "m_centerPoint", child(slot, "Center"));
        GameObject rewards = inactive("ExclusiveRewards");
        m_rewardPanel = child(rewards, "Panel");
        GameObject list = child(m_rewardPanel, "RewardList");
        m_rewardList = list.AddComponent<tk2dUILayoutContainerSizer>();
        list.AddComponent<tk2dUICenterLayout>();
        ExclusiveRewardView rewardView = rewards.AddComponent<ExclusiveRewardView>();
        set(rewardView, "m_panelObject", m_rewardPanel);
        set(rewardView, "m_rewardList", m_rewardList);
        set(rewardView, "m_rewardSlotPrefab", slot);
        rewards.SetActive(true);

        GameObject background = inactive("Background");
        set(background.AddComponent<AreaMapBackgroundTouchListener>(), "m_backgroundTouchListener", background.AddComponent<BackgroundTouchListener>());
        m_background = button(background, background, "areaMapBgClick");
        background.SetActive(true);

        GameObject controller = inactive("AreaMapController");
        m_popupLayer = child(controller, "PopupLayer");
        AreaMapPopupManager popups = m_popupLayer.AddComponent<AreaMapPopupManager>();
        set(popups, "m_confirmPopupPrefab", popupPrefab<ConfirmPopupController>("ConfirmPopup", "startNewRoute", "close"));
        set(popups, "m_abandonConfirmPopupPrefab", popupPrefab<AbandonConfirmPopupController>("AbandonConfirmPopup", "abandonRoute", "close"));
        set(controller.AddComponent<AreaMapController>(), "m_areaMapPopupManager", popups);
        controller.SetActive(true);

        GameObject abandon = inactive("AbandonButton");
        abandon.AddComponent<AbandonButtonController>();
        m_abandonButton = button(abandon, abandon, "abandonRoute");
        abandon.SetActive(true);

        tick(2);
    }

    [Fact]
    public void areaIconsShowTheirNamesGreyLockedAreasWithTheirUnlockLevelMarkTheConvoysAreaAndFollowXp()
    {
        startGame();
        changePlayer(p => { p.AreaId = 1; p.LocationId = 3; });
        buildAreasMap();

        Assert.Equal(new[] { "Dust Valley", "Rust Hills", "Ash Plateau" }, m_icons.Select(i => i.name.text));
        Assert.Equal(new[] { false, true, true }, m_icons.Select(i => i.locked.activeSelf));
        Assert.Equal(new[] { false, true, true }, m_icons.Select(i => grey(i.picture)));
        Assert.Equal(new[] { false, true, true }, m_icons.Select(i => i.unlockLevel.gameObject.activeSelf));
        Assert.Equal(new[] { "Level 2", "Level 4" }, m_icons.Skip(1).Select(i => i.unlockLevel.text));
        Assert.Equal(new[] { true, false, false }, m_icons.Select(i => i.convoy.activeSelf));

        UserDBHelper.addXP(100);

        Assert.Equal(new[] { false, false, true }, m_icons.Select(i => i.locked.activeSelf));
        Assert.Equal(s_pictureColor, m_icons[1].picture.color);
        Assert.True(grey(m_icons[2].picture));
        Assert.Equal(new[] { false, false, true }, m_icons.Select(i => i.unlockLevel.gameObject.activeSelf));
    }

    [Fact]
    public void tappingAnUnlockedCapitalOpensItsInfoAndRewardsTheEmptyMapClearsThemAndALockedOneOpensNoPopup()
    {
        startGame();
        buildAreasMap();
        List<CapitalCitySelectedEvent> selected = listen<CapitalCitySelectedEvent>();

        m_icons[0].capital.simulateClick();

        Assert.Equal((5, 1), (selected[0].locationId, selected[0].areaId));
        GameObject popup = m_infoPopupLayer.transform.GetChild(0).gameObject;
        Assert.Equal(new[] { "Dust Valley", "Fort Dust guards the valley road and pays well for supplies.", "60" },
            popup.GetComponentsInChildren<tk2dTextMesh>().Select(t => t.text));
        Assert.Equal("icon_ammo_small", popup.GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
        Assert.True(m_rewardPanel.activeSelf);
        Assert.Equal(2, m_rewardList.layoutItems.Count);
        Assert.Equal(new[] { "icon_gun_shock_cannon", "icon_gun_harpoon" },
            m_rewardList.GetComponentsInChildren<UnitIconGunSpriteRef>().Select(r => r.gunSprite.CurrentSprite.name));

        m_background.simulateClick();

        Assert.Equal((-1, -1), (selected[1].locationId, selected[1].areaId));
        Assert.False(m_rewardPanel.activeSelf);
        Assert.Empty(m_rewardList.layoutItems);

        m_icons[1].capital.simulateClick();

        Assert.Equal((7, 2), (selected[2].locationId, selected[2].areaId));
        Assert.Equal(1, m_infoPopupLayer.transform.childCount);
    }

    [Fact]
    public void enteringAnAreaWithNoRouteMovesThePlayerToItsStartWithOnlyItsCargoAndOpensTheMap()
    {
        startGame();
        UserDBHelper.addResourceValue(ResourceType.FOOD, 30);
        buildAreasMap();

        m_icons[0].capital.simulateClick();
        press(m_infoPopupLayer, "enterArea");

        User user = player();
        Assert.Equal((1, 1, -1, 0), (user.AreaId, user.LocationId, user.DestinationId, user.Position));
        Assert.Equal(60, UserDBHelper.getResourceValue(ResourceType.AMMO));
        Assert.Equal(0, UserDBHelper.getResourceValue(ResourceType.FOOD));
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void enteringWhileOnARouteAsksFirstAndALockedAreaIsIgnored()
    {
        startGame();
        changePlayer(p => { p.AreaId = 1; p.LocationId = 3; p.DestinationId = 4; });
        buildAreasMap();

        EventManager.Instance.Raise(new EnterAreaEvent(2));

        Assert.Equal(0, m_popupLayer.transform.childCount);
        Assert.Equal(3, player().LocationId);

        m_icons[0].capital.simulateClick();
        press(m_infoPopupLayer, "enterArea");

        Assert.Equal(1, m_popupLayer.transform.childCount);
        Assert.Equal((3, 4), (player().LocationId, player().DestinationId));
        Assert.Equal("AreasMap", SceneManager.GetActiveScene().name);

        press(m_popupLayer, "startNewRoute");

        Assert.Equal((1, 1, -1), (player().AreaId, player().LocationId, player().DestinationId));
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void abandoningTheRouteAsksThenResetsThePlayersLocationAndArea()
    {
        startGame();
        changePlayer(p => { p.AreaId = 1; p.LocationId = 3; });
        buildAreasMap();

        m_abandonButton.simulateClick();

        Assert.False(m_abandonButton.gameObject.activeSelf);
        Assert.Equal(1, m_popupLayer.transform.childCount);
        Assert.Equal(3, player().LocationId);

        press(m_popupLayer, "abandonRoute");

        Assert.Equal((-1, -1), (player().LocationId, player().AreaId));
        Assert.Equal(0, m_popupLayer.transform.childCount);
        Assert.False(m_icons[0].convoy.activeSelf);
    }

    [Fact]
    public void theGreyBackgroundIsBuiltFromTheFirstLockedBorderAndNotAtAllOnceEveryAreaIsUnlocked()
    {
        startGame();
        buildAreasMap();
        // Border k runs from (k, 10k) through (k + 1, 10k + 2) to (k + 2, 10k + 3), two units above the view.
        List<BorderUnlockModel> borders = new List<BorderUnlockModel>();
        foreach (AreaIcon icon in m_icons)
        {
            GameObject border = new GameObject("Border" + icon.model.areaId);
            border.transform.position = new Vector3(0f, 2f, 0f);
            BorderUnlockModel model = set(border.AddComponent<BorderUnlockModel>(), "m_areaIconModel", icon.model);
            int k = icon.model.areaId;
            LineRenderer line = border.GetComponent<LineRenderer>();
            line.positionCount = 3;
            line.SetPositions(new[] { new Vector3(k, 10 * k, 0f), new Vector3(k + 1, 10 * k + 2, 0f), new Vector3(k + 2, 10 * k + 3, 0f) });
            borders.Add(model);
        }

        Func<(GameObject gray, MeshFilter mesh)> grayAreasBg = () =>
        {
            GameObject bg = inactive("GrayAreasBg");
            GameObject gray = child(bg, "Gray");
            MeshFilter meshFilter = add<MeshFilter>(bg, "Mesh");
            GrayAreasBgView view = bg.AddComponent<GrayAreasBgView>();
            set(view, "m_grayScaleObjects", gray.AddComponent<GrayScaleObjects>());
            set(view, "m_borders", borders);
            set(view, "m_meshFilter", meshFilter);
            bg.SetActive(true);
            tick(2);
            return (gray, meshFilter);
        };

        Mesh mesh = grayAreasBg().mesh.sharedMesh;

        float z = -0.7f;
        Assert.Equal(new[]
        {
            new Vector3(0f, 22f, z), new Vector3(2f, 22f, z), new Vector3(0f, 24f, z), new Vector3(3f, 24f, z),
            new Vector3(0f, 24f, z), new Vector3(3f, 24f, z), new Vector3(0f, 25f, z), new Vector3(4f, 25f, z),
        }, mesh.vertices);
        Assert.Equal(new[] { 0, 3, 1, 2, 3, 0, 4, 7, 5, 6, 7, 4 }, mesh.triangles);

        UserDBHelper.addXP(800);
        var unlocked = grayAreasBg();

        Assert.Equal(4, player().XPLevel);
        Assert.Null(unlocked.mesh.sharedMesh);
        Assert.False(unlocked.gray.activeSelf);
    }
}
