/*
 * Builds the AreasMap scene in code, object by object, for the test classes derived from it. Each
 * top-level part is made inactive, given its components, has its fields filled by name through
 * set, and is activated only once wired, so its components wake with their references in place.
 * The popups and the reward slot are prefabs kept under the Prefabs holder. The fields keep the
 * objects the tests tap and count. buildAreasMap ends with tick(2).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the AreasMap scene as its scene file holds it, for the tests of that scene and of the
/// tutorial steps on it.
/// </summary>
public abstract class AreasMapScene : GameTest
{
    /// <summary>One area's icon as the AreasMap scene holds it; the capital is the tap target.</summary>
    protected class AreaIcon
    {
        /// <summary>
        /// The icon's model, carrying its area id; the two views and the controller on this icon
        /// are all wired to this one instance.
        /// </summary>
        public AreaIconModel model;
        /// <summary>
        /// Lock and Convoy children; the tests read their active state as the locked mark and the
        /// convoy mark.
        /// </summary>
        public GameObject locked, convoy;
        /// <summary>
        /// The area's name label and the unlock-level label, which starts as the pattern "Level
        /// {0}".
        /// </summary>
        public tk2dTextMesh name, unlockLevel;
        public tk2dSprite picture;
        /// <summary>
        /// The tk2dUIItem on the Capital child; simulateClick on it sends areaIconControllerClick
        /// to that same object.
        /// </summary>
        public tk2dUIItem capital;
    }

    /// <summary>
    /// Orange, with r, g and b all different, so the tests' grey check (r == g == b) is false while
    /// a picture keeps this colour and true once it has been greyed.
    /// </summary>
    protected static readonly Color s_pictureColor = new Color(1f, 0.5f, 0f);

    /// <summary>
    /// Icons for areas 1, 2 and 3, in that order.
    /// </summary>
    protected AreaIcon[] m_icons;
    /// <summary>
    /// Set by buildAreasMap before any prefab is read from it; prefab and popupPrefab need it.
    /// </summary>
    private GameObject m_prefabs;
    /// <summary>
    /// Parents whose children the tests count: confirm popups open under m_popupLayer and the area
    /// info popup under m_infoPopupLayer.
    /// </summary>
    protected GameObject m_popupLayer, m_infoPopupLayer, m_rewardPanel;
    /// <summary>
    /// The reward list whose layoutItems the tests count, one per reward slot.
    /// </summary>
    protected tk2dUILayoutContainerSizer m_rewardList;
    protected tk2dUIItem m_background, m_abandonButton;

    /// <summary>Prefabs live under an inactive holder, so they stay out of the scene until instantiated.</summary>
    private GameObject prefab(string name)
    {
        return child(m_prefabs, name);
    }

    /// <summary>A popup prefab: its controller, which destroys m_popupObject on close, and its buttons.</summary>
    private GameObject popupPrefab<T>(string name, params string[] methods) where T : MonoBehaviour
    {
        GameObject popup = prefab(name);
        set(popup.AddComponent<T>(), "m_popupObject", popup);
        // Each button is a child named after the message it sends and targets the popup object, so
        // the controller T added above receives the tap.
        foreach (string method in methods)
        {
            button(child(popup, method), popup, method);
        }
        return popup;
    }

    /// <summary>
    /// Builds the icon of one area: a model keyed by areaId, the views that show it, and the
    /// Capital child, which carries the picture sprite and the controller and serves as tap target.
    /// </summary>
    private AreaIcon areaIcon(int areaId)
    {
        AreaIcon icon = new AreaIcon();
        GameObject root = inactive("AreaIcon" + areaId);
        // set hands back the component, so icon.model is the very instance the views below are
        // given.
        icon.model = set(root.AddComponent<AreaIconModel>(), "m_areaId", areaId);
        root.AddComponent<LocationPanelModel>();
        icon.locked = child(root, "Lock");
        icon.convoy = child(root, "Convoy");
        icon.name = add<tk2dTextMesh>(root, "Name");
        icon.unlockLevel = add<tk2dTextMesh>(root, "UnlockLevel");
        // The tests expect this label to read "Level 2" and "Level 4" for areas 2 and 3 once the
        // scene runs.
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
        // The capital is both tap area and message target, so the AreaIconController on it
        // receives areaIconControllerClick.
        icon.capital = button(capital, capital, "areaIconControllerClick");
        // Activated last, so the components wake with their fields already set.
        root.SetActive(true);
        return icon;
    }

    /// <summary>
    /// The AreasMap scene: the area icons, the map controller with its popup layer, the info popup
    /// layer, the exclusive reward panel, the empty map behind them and the abandon button.
    /// </summary>
    protected void buildAreasMap()
    {
        // Created first: the popup and reward slot prefabs below are built under it.
        m_prefabs = inactive("Prefabs");
        m_icons = new[] { areaIcon(1), areaIcon(2), areaIcon(3) };

        // The close button sends closePopup to the popup itself, where the AreaInfoPopupView added
        // by popupPrefab sits.
        GameObject infoPopup = popupPrefab<AreaInfoPopupView>("AreaInfoPopup", "closePopup");
        // The popup carries its own AreaIconModel, apart from the three icons' models; its view
        // and its Enter button share it.
        AreaIconModel popupModel = infoPopup.AddComponent<AreaIconModel>();
        AreaInfoPopupView popupView = infoPopup.GetComponent<AreaInfoPopupView>();
        set(popupView, "m_areaIconModel", popupModel);
        set(popupView, "m_areaName", add<tk2dTextMesh>(infoPopup, "Name"));
        set(popupView, "m_capitalCityDescription", add<tk2dTextMesh>(infoPopup, "Description"));
        set(popupView, "m_cargoRewardAmount", add<tk2dTextMesh>(infoPopup, "CargoAmount"));
        set(popupView, "m_cargoRewradTypeSprite", add<tk2dSprite>(infoPopup, "CargoIcon"));
        GameObject enter = child(infoPopup, "Enter");
        set(enter.AddComponent<EnterAreaButton>(), "m_areaIconModel", popupModel);
        // Enter's tap sends enterArea to Enter itself, where EnterAreaButton is.
        button(enter, enter, "enterArea");
        // The layer is given the prefab before it is activated.
        m_infoPopupLayer = inactive("AreaInfoPopupLayer");
        set(m_infoPopupLayer.AddComponent<AreaInfoPopupManager>(), "areaInfoPopupPrefab", infoPopup);
        m_infoPopupLayer.SetActive(true);

        blankUnitIcons(m_prefabs);
        // The reward slot prefab handed to ExclusiveRewardView; after area 1 is picked the tests
        // find two laid-out items in m_rewardList.
        GameObject slot = prefab("RewardSlot");
        slot.AddComponent<tk2dUILayout>();
        set(slot.AddComponent<AreaRewardSlotView>(), "m_centerPoint", child(slot, "Center"));
        GameObject rewards = inactive("ExclusiveRewards");
        m_rewardPanel = child(rewards, "Panel");
        GameObject list = child(m_rewardPanel, "RewardList");
        // The list is both a sizer container, whose layoutItems the tests count, and a centre
        // layout.
        m_rewardList = list.AddComponent<tk2dUILayoutContainerSizer>();
        list.AddComponent<tk2dUICenterLayout>();
        ExclusiveRewardView rewardView = rewards.AddComponent<ExclusiveRewardView>();
        set(rewardView, "m_panelObject", m_rewardPanel);
        set(rewardView, "m_rewardList", m_rewardList);
        set(rewardView, "m_rewardSlotPrefab", slot);
        rewards.SetActive(true);

        GameObject background = inactive("Background");
        set(background.AddComponent<AreaMapBackgroundTouchListener>(), "m_backgroundTouchListener", background.AddComponent<BackgroundTouchListener>());
        // A tap on the empty map sends areaMapBgClick to the background object itself.
        m_background = button(background, background, "areaMapBgClick");
        background.SetActive(true);

        GameObject controller = inactive("AreaMapController");
        // The popup layer is a child of the controller, so it becomes active with it at the
        // SetActive below.
        m_popupLayer = child(controller, "PopupLayer");
        AreaMapPopupManager popups = m_popupLayer.AddComponent<AreaMapPopupManager>();
        set(popups, "m_confirmPopupPrefab", popupPrefab<ConfirmPopupController>("ConfirmPopup", "startNewRoute", "close"));
        set(popups, "m_abandonConfirmPopupPrefab", popupPrefab<AbandonConfirmPopupController>("AbandonConfirmPopup", "abandonRoute", "close"));
        set(controller.AddComponent<AreaMapController>(), "m_areaMapPopupManager", popups);
        controller.SetActive(true);

        GameObject abandon = inactive("AbandonButton");
        abandon.AddComponent<AbandonButtonController>();
        // The abandon button sends abandonRoute to its own object, where AbandonButtonController
        // is.
        m_abandonButton = button(abandon, abandon, "abandonRoute");
        abandon.SetActive(true);

        // Lets the activated parts run before a test reads the scene.
        tick(2);
    }
}
