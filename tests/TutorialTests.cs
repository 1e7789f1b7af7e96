/*
 * Tests that walk the tutorial through the base scene helpers. Each test sets a starting step and
 * builds the scene for the steps expected to show. It then completes steps by clicks, button
 * presses, raised events or scene loads. Finally it checks the step that saved() returns, the
 * chapter flags in PlayerPrefs and whether the tutorial is still active. The event theory expects
 * each step to advance to the next enum value, so reordering TutorialSequence changes what these
 * assertions mean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Step = TutorialManager.TutorialSequence;

public class TutorialTests : AreasMapScene
{
    [Fact]
    public void fromAFreshInstallTheAreasMapPopupsAndStepsLeadIntoTheMapScenesFirstPopup()
    {
        startGame();
        buildAreasMap();
        tutorialScene(new[] { Step.AREAS_MAP_INIT_POPUP, Step.AREAS_MAP_SCROLL_POPUP, Step.AREAS_MAP_BACK_SCROLL_POPUP },
            Step.AREAS_MAP_ARROW_CITY, Step.AREAS_MAP_ARROW_BUTTON);

        doStep(Step.AREAS_MAP_INIT_POPUP);
        doStep(Step.AREAS_MAP_SCROLL_POPUP);
        doStep(Step.AREAS_MAP_BACK_SCROLL_POPUP);
        m_background.simulateClick();
        // Arrow steps are completed by the given action, here a click on the capital city of the
        // first area icon.
        doStep(Step.AREAS_MAP_ARROW_CITY, () => m_icons[0].capital.simulateClick());
        doStep(Step.AREAS_MAP_ARROW_BUTTON, () => press(m_infoPopupLayer, "enterArea"));

        // Entering the area switches the active scene to Map, where the tutorial continues with a
        // popup of its own.
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        tutorialScene(new[] { Step.MAP_SCROLL_WAIT_POPUP });
        doStep(Step.MAP_SCROLL_WAIT_POPUP);

        Assert.Equal(Step.MAP_ARROW_POINT, saved());
        // Six end events are expected, one for each step completed in this test: three popups, two
        // arrows and the map wait popup.
        Assert.Equal(6, loggedEvents().Count(e => e == "PROGRESSION_TUTORIAL_END"));
    }

    [Fact]
    public void afterTheUpgradeChapterTheOkOfTheFinishPopupEndsTheTutorial()
    {
        startAt(Step.VEHICLE_ARROW_MAP, "GENERAL_BLOCKED_TUTOR", "BROKEN_VEHICLE_TUTOR");
        // No steps are expected to show in the starting scene; the finish popup only appears once
        // the Map scene loads.
        tutorialScene(new Step[0]);

        LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP);
        tutorialScene(new[] { Step.MAP_POPUP_FINISH });
        doStep(Step.MAP_POPUP_FINISH);

        // The finish popup marks the upgrade chapter as done with a 1 under its state key, then
        // turns the tutorial off and resets the saved step.
        Assert.Equal(1, PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 0));
        Assert.False(TutorialManager.isTutorialActive());
        Assert.Equal(Step.NONE, saved());
    }

    /// <summary>
    /// Pairs each step with the game event or scene load that should complete it; the theory below
    /// raises each one twice, first at an unrelated step and then at its own.
    /// </summary>
    public static IEnumerable<object[]> gameEvents()
    {
        // An identity function whose only job is to give each lambda the Action type, since a bare
        // lambda cannot be placed in an object array.
        Func<Action, Action> a = act => act;
        yield return new object[] { Step.AREAS_MAP_ARROW_CITY, a(() => EventManager.Instance.Raise(new CapitalCitySelectedEvent(5, 1))) };
        yield return new object[] { Step.MAP_ARROW_NEXT_AREA, a(() => EventManager.Instance.Raise(new CapitalCitySelectedEvent(7, 2))) };
        yield return new object[] { Step.AREAS_MAP_ARROW_BUTTON, a(() => EventManager.Instance.Raise(new EnterAreaEvent(1))) };
        yield return new object[] { Step.MAP_ARROW_NEXT_AREA_ACCEPT, a(() => EventManager.Instance.Raise(new EnterAreaEvent(2))) };
        yield return new object[] { Step.MAP_ARROW_POINT, a(() => EventManager.Instance.Raise(new NextLocationClicked())) };
        yield return new object[] { Step.MAP_ARROW_POINT_BUTTON, a(() => EventManager.Instance.Raise(new NextLocationConfirm())) };
        yield return new object[] { Step.SCOUT_ARROW_RIVAL, a(() => EventManager.Instance.Raise(new TutorialEvents.OnTutorialRivalConvoyTap())) };
        yield return new object[] { Step.SCOUT_ARROW_RIVALBUTTON, a(() => EventManager.Instance.Raise(new TutorialEvents.StartCarFightFromScoutView())) };
        yield return new object[] { Step.CARFIGHT_DRAG_AND_DROP2, a(() => EventManager.Instance.Raise(new PutCarOnFieldEvent())) };
        // The same CONVOY scene load completes two different steps, so the current step, not the
        // event alone, decides which one advances.
        yield return new object[] { Step.SCOUT_ARROW_CONVOY, a(() => LoadScene.loadSceneStatic(LoadScene.GameScenes.CONVOY)) };
        yield return new object[] { Step.MAP_NEW_VEHICLE_CONVOY_BUTTON, a(() => LoadScene.loadSceneStatic(LoadScene.GameScenes.CONVOY)) };
        yield return new object[] { Step.CONVOY_ARROW_REPAIR_BUTTON, a(() => EventManager.Instance.Raise(new TutorialEvents.OnRepairButtonClick())) };
        yield return new object[] { Step.CONVOY_ARROW_EMPTY_SLOT, a(() => EventManager.Instance.Raise(new TutorialEvents.OnConvoySlotTap())) };
        yield return new object[] { Step.CONVOY_PICKER_ARROW_VEHICLE, a(() => EventManager.Instance.Raise(new TutorialEvents.OnConvoyPickerScrollElementTap())) };
        yield return new object[] { Step.CONVOY_PICKER_VEHICLE_BUTTON_USE, a(() => EventManager.Instance.Raise(new TutorialEvents.OnConvoyPickerScrollElementUseButtonTap())) };
        yield return new object[] { Step.CONVOY_NEW_VEHICLE_ARROW_MAP, a(() => LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP)) };
        yield return new object[] { Step.MAP_ARROW_VEHICLE_BUTTON, a(() => LoadScene.loadSceneStatic(LoadScene.GameScenes.RIDERS)) };
        yield return new object[] { Step.VEHICLE_ARROW_SCROLL_ELEMENT, a(() => EventManager.Instance.Raise(new TutorialEvents.OnGaragePickerScrollElementTap())) };
        yield return new object[] { Step.VEHICLE_INFO_POPUP_ARROW_UPGRADE_BUTTON, a(() => EventManager.Instance.Raise(new TutorialEvents.OnVehicleInfoUpgardeButtonTap())) };
        yield return new object[] { Step.VEHICLE_INFO_POPUP_ARROW_COMPLETE_UPGRADE_BUTTON, a(() => EventManager.Instance.Raise(new TutorialEvents.OnVehicleInfoUpgardeCompleteButtonTap())) };
    }

    [Theory]
    [MemberData(nameof(gameEvents))]
    public void eachGameEventEndsOnlyItsOwnStep(Step step, Action raise)
    {
        // First pass: at the initial popup step the event must leave the saved step unchanged, so
        // a listener that reacts to events meant for other steps fails here.
        startAt(Step.AREAS_MAP_INIT_POPUP);
        tutorialScene(new Step[0]);
        raise();
        Assert.Equal(Step.AREAS_MAP_INIT_POPUP, saved());

        // Second pass writes the step under test straight into PlayerPrefs and rebuilds the scene,
        // so the same event must now advance exactly one step.
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", (int)step);
        tutorialScene(new Step[0]);
        raise();

        Assert.Equal(step + 1, saved());
    }

    /// <summary>
    /// The chapter after the general one depends on the area and on a broken vehicle. Area 1 with
    /// one broken leads to the broken-vehicle popup, area 1 without leaves no next step, and area
    /// -1 with one broken leads to the new-vehicle popup.
    /// </summary>
    [Theory]
    [InlineData(1, true, Step.SCOUT_POPUP_BROKEN_VEHICLE)]
    [InlineData(1, false, Step.NONE)]
    [InlineData(-1, true, Step.MAP_NEW_VEHICLE_POPUP)]
    public void generalChapterEndsWithTheSurvivePopupAndTheNextChapterFollowsFromThePlayersState(int areaId, bool broken, Step next)
    {
        startAt(Step.CARFIGHT_SURVIVE);
        changePlayer(user => user.AreaId = areaId);
        if (broken)
        {
            breakVehicle(1, 60);
        }
        tutorialScene(new[] { Step.CARFIGHT_SURVIVE });

        doStep(Step.CARFIGHT_SURVIVE);

        // Finishing CARFIGHT_SURVIVE marks the general chapter as done under its state key.
        Assert.Equal(1, PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 0));
        Assert.Equal(next, saved());
        // The tutorial stays active in every case, even when the next step is NONE.
        Assert.True(TutorialManager.isTutorialActive());
    }
}
