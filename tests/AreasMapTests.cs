/*
 * Tests of the AreasMap scene that AreasMapScene builds. Each test starts the game, may change the
 * player record, builds the scene, and then taps capitals, the map background and buttons, or
 * raises events. The tests check the icons' labels, locks and colours, the info popup and reward
 * list, and the popups opened under the two layers. They also check the player's area, location,
 * route and cargo, and which scene ends up active. In the data these tests run on, area 1 is open
 * from the start, area 2 opens with 100 XP and area 3 at level 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AreasMapTests : AreasMapScene
{
    /// <summary>
    /// Exact comparison of the channels: s_pictureColor (1, 0.5, 0) is not grey, and any colour
    /// with three equal channels is.
    /// </summary>
    private static bool grey(tk2dSprite sprite)
    {
        return sprite.color.r == sprite.color.g && sprite.color.g == sprite.color.b;
    }

    [Fact]
    public void areaIconsShowTheirNamesGreyLockedAreasWithTheirUnlockLevelMarkTheConvoysAreaAndFollowXp()
    {
        startGame();
        // The player sits at location 3 of area 1, so area 1's icon carries the convoy mark.
        changePlayer(p => { p.AreaId = 1; p.LocationId = 3; });
        buildAreasMap();

        Assert.Equal(new[] { "Dust Valley", "Rust Hills", "Ash Plateau" }, m_icons.Select(i => i.name.text));
        Assert.Equal(new[] { false, true, true }, m_icons.Select(i => i.locked.activeSelf));
        Assert.Equal(new[] { false, true, true }, m_icons.Select(i => grey(i.picture)));
        Assert.Equal(new[] { false, true, true }, m_icons.Select(i => i.unlockLevel.gameObject.activeSelf));
        // Only the locked areas 2 and 3 show their unlock label, so area 1 is skipped.
        Assert.Equal(new[] { "Level 2", "Level 4" }, m_icons.Skip(1).Select(i => i.unlockLevel.text));
        Assert.Equal(new[] { true, false, false }, m_icons.Select(i => i.convoy.activeSelf));

        // 100 XP reaches level 2 but not level 4: area 2 unlocks and area 3 stays locked, and the
        // icons follow without the scene being rebuilt.
        UserDBHelper.addXP(100);

        Assert.Equal(new[] { false, false, true }, m_icons.Select(i => i.locked.activeSelf));
        // Unlocking gives back the exact starting colour, not merely some non-grey one.
        Assert.Equal(s_pictureColor, m_icons[1].picture.color);
        Assert.True(grey(m_icons[2].picture));
        Assert.Equal(new[] { false, false, true }, m_icons.Select(i => i.unlockLevel.gameObject.activeSelf));
    }

    [Fact]
    public void tappingAnUnlockedCapitalOpensItsInfoAndRewardsTheEmptyMapClearsThemAndALockedOneOpensNoPopup()
    {
        startGame();
        buildAreasMap();
        // The list fills as events arrive, so selected[n] is the n-th selection.
        List<CapitalCitySelectedEvent> selected = listen<CapitalCitySelectedEvent>();

        m_icons[0].capital.simulateClick();

        // Area 1's capital is location 5; the event carries locationId and areaId.
        Assert.Equal((5, 1), (selected[0].locationId, selected[0].areaId));
        // The info popup is instantiated as the first child of its layer.
        GameObject popup = m_infoPopupLayer.transform.GetChild(0).gameObject;
        // Labels come in hierarchy order (name, description, cargo amount), as buildAreasMap adds
        // them.
        Assert.Equal(new[] { "Dust Valley", "Fort Dust guards the valley road and pays well for supplies.", "60" },
            popup.GetComponentsInChildren<tk2dTextMesh>().Select(t => t.text));
        Assert.Equal("icon_ammo_small", popup.GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
        Assert.True(m_rewardPanel.activeSelf);
        Assert.Equal(2, m_rewardList.layoutItems.Count);
        // One gun sprite per reward slot, in the order of the list.
        Assert.Equal(new[] { "icon_gun_shock_cannon", "icon_gun_harpoon" },
            m_rewardList.GetComponentsInChildren<UnitIconGunSpriteRef>().Select(r => r.gunSprite.CurrentSprite.name));

        m_background.simulateClick();

        // A tap on the empty map raises the selection event with -1 for both ids, hides the reward
        // panel and empties the list.
        Assert.Equal((-1, -1), (selected[1].locationId, selected[1].areaId));
        Assert.False(m_rewardPanel.activeSelf);
        Assert.Empty(m_rewardList.layoutItems);

        m_icons[1].capital.simulateClick();

        // A locked capital still raises the selection event, here location 7 of area 2, but the
        // layer holds a single popup: none is added for it.
        Assert.Equal((7, 2), (selected[2].locationId, selected[2].areaId));
        Assert.Equal(1, m_infoPopupLayer.transform.childCount);
    }

    [Fact]
    public void enteringAnAreaWithNoRouteMovesThePlayerToItsStartWithOnlyItsCargoAndOpensTheMap()
    {
        startGame();
        // Food the player carries before entering; entering area 1 must drop it.
        UserDBHelper.addResourceValue(ResourceType.FOOD, 30);
        buildAreasMap();

        m_icons[0].capital.simulateClick();
        press(m_infoPopupLayer, "enterArea");

        User user = player();
        // Entering puts the player at location 1 of area 1, with no destination (-1) and position
        // 0.
        Assert.Equal((1, 1, -1, 0), (user.AreaId, user.LocationId, user.DestinationId, user.Position));
        // The ammo cargo is the 60 the info popup showed for area 1.
        Assert.Equal(60, UserDBHelper.getResourceValue(ResourceType.AMMO));
        Assert.Equal(0, UserDBHelper.getResourceValue(ResourceType.FOOD));
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void enteringWhileOnARouteAsksFirstAndALockedAreaIsIgnored()
    {
        startGame();
        // Destination 4 puts the player on a route, which makes entering an area ask first.
        changePlayer(p => { p.AreaId = 1; p.LocationId = 3; p.DestinationId = 4; });
        buildAreasMap();

        // Area 2 is locked at this XP, so the event changes nothing.
        EventManager.Instance.Raise(new EnterAreaEvent(2));

        Assert.Equal(0, m_popupLayer.transform.childCount);
        Assert.Equal(3, player().LocationId);

        m_icons[0].capital.simulateClick();
        press(m_infoPopupLayer, "enterArea");

        // Entering while on a route opens one confirm popup and leaves the player and the scene as
        // they were.
        Assert.Equal(1, m_popupLayer.transform.childCount);
        Assert.Equal((3, 4), (player().LocationId, player().DestinationId));
        Assert.Equal("AreasMap", SceneManager.GetActiveScene().name);

        // Confirming drops the route and enters area 1 at location 1.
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

        // The button hides itself while its confirm popup is open; the location is untouched until
        // confirmed.
        Assert.False(m_abandonButton.gameObject.activeSelf);
        Assert.Equal(1, m_popupLayer.transform.childCount);
        Assert.Equal(3, player().LocationId);

        press(m_popupLayer, "abandonRoute");

        // Confirming sets both location and area to -1, closes the popup and removes the convoy
        // mark from area 1.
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
            // Every border sits 2 units up, and the mesh points below come out 2 higher in y than
            // the line points.
            border.transform.position = new Vector3(0f, 2f, 0f);
            BorderUnlockModel model = set(border.AddComponent<BorderUnlockModel>(), "m_areaIconModel", icon.model);
            int k = icon.model.areaId;
            LineRenderer line = border.GetComponent<LineRenderer>();
            line.positionCount = 3;
            line.SetPositions(new[] { new Vector3(k, 10 * k, 0f), new Vector3(k + 1, 10 * k + 2, 0f), new Vector3(k + 2, 10 * k + 3, 0f) });
            borders.Add(model);
        }

        // Each call builds a fresh GrayAreasBg over the same three borders, so each call shows
        // what the view makes from the player's level at that moment.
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
        // Area 1 is unlocked, so border 2 is the first locked one: its points (2, 20), (3, 22),
        // (4, 23), lifted by 2, give y 22, 24 and 25. Each step between two points becomes a quad
        // from x 0 to the points' x at z -0.7: (0, 22) (2, 22) (0, 24) (3, 24), then (0, 24) (3,
        // 24) (0, 25) (4, 25). Border 3, at y 32 and above, adds nothing.
        Assert.Equal(new[]
        {
            new Vector3(0f, 22f, z), new Vector3(2f, 22f, z), new Vector3(0f, 24f, z), new Vector3(3f, 24f, z),
            new Vector3(0f, 24f, z), new Vector3(3f, 24f, z), new Vector3(0f, 25f, z), new Vector3(4f, 25f, z),
        }, mesh.vertices);
        // Two triangles per quad, the second quad's indices offset by 4: (0, 3, 1) and (2, 3, 0),
        // then (4, 7, 5) and (6, 7, 4).
        Assert.Equal(new[] { 0, 3, 1, 2, 3, 0, 4, 7, 5, 6, 7, 4 }, mesh.triangles);

        // 800 more XP brings the player to level 4, so every area is unlocked; the view built now
        // makes no mesh and hides the gray object.
        UserDBHelper.addXP(800);
        var unlocked = grayAreasBg();

        Assert.Equal(4, player().XPLevel);
        Assert.Null(unlocked.mesh.sharedMesh);
        Assert.False(unlocked.gray.activeSelf);
    }
}
