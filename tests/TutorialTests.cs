using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Step = TutorialManager.TutorialSequence;

public class TutorialTests : GameTest
{
    /// <summary>A step's prompt as a scene holds it: an arrow shown while its step runs.</summary>
    private class ArrowPrompt : TutorialPartController
    {
        public Step part;
        public GameObject arrow;

        protected override Step getPartNumber()
        {
            return part;
        }

        public override void enableTutorialPart()
        {
            arrow.SetActive(true);
        }

        public override void disableTutorialPart()
        {
            arrow.SetActive(false);
        }
    }

    private GameObject m_managerGo;
    private readonly List<Step> m_started = new List<Step>();

    /// <summary>The game started on the seed, then the tutorial manager at the saved step with the given chapter flags.</summary>
    private void startTutorial(Step saved, params string[] doneChapters)
    {
        startGame();
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", (int)saved);
        foreach (string chapter in doneChapters)
        {
            PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_" + chapter, 1);
        }
        EventManager.Instance.AddListener<TutorialEvents.TutorialPartStart>(e => m_started.Add(e.partNumber));
        m_managerGo = new GameObject("TutorialManager");
        m_managerGo.AddComponent<TutorialManager>();
        tick();
    }

    /// <summary>Another scene's manager picks up the saved step (OnEnable reads it again).</summary>
    private void reenterAt(Step saved)
    {
        m_managerGo.SetActive(false);
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", (int)saved);
        m_managerGo.SetActive(true);
    }

    private static void end(Step step)
    {
        EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(step));
    }

    private static Step saved()
    {
        return (Step)PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 0);
    }

    [Fact]
    public void tutorialStartsAtTheSavedStepAndAdvancesOnlyOnTheEndOfTheCurrentStep()
    {
        startTutorial(Step.AREAS_MAP_BACK_SCROLL_POPUP);
        Assert.Equal(new[] { Step.AREAS_MAP_BACK_SCROLL_POPUP }, m_started);

        end(Step.AREAS_MAP_SCROLL_POPUP);
        end(Step.AREAS_MAP_BACK_SCROLL_POPUP);
        end(Step.AREAS_MAP_BACK_SCROLL_POPUP);

        Assert.Equal(new[] { Step.AREAS_MAP_BACK_SCROLL_POPUP, Step.AREAS_MAP_ARROW_CITY }, m_started);
        Assert.Equal(Step.AREAS_MAP_ARROW_CITY, saved());
        Assert.Equal(3, loggedEvents().Count(e => e == "PROGRESSION_TUTORIAL_END"));
    }

    public static IEnumerable<object[]> gameEvents()
    {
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
        startTutorial(Step.AREAS_MAP_INIT_POPUP);
        raise();
        Assert.Equal(Step.AREAS_MAP_INIT_POPUP, saved());

        reenterAt(step);
        raise();

        Assert.Equal(step + 1, saved());
        Assert.Equal(step + 1, m_started.Last());
    }

    [Fact]
    public void clearingTheCitySelectionDoesNotEndTheCityStep()
    {
        startTutorial(Step.AREAS_MAP_ARROW_CITY);

        EventManager.Instance.Raise(new CapitalCitySelectedEvent(-1, -1));

        Assert.Equal(Step.AREAS_MAP_ARROW_CITY, saved());
    }

    [Fact]
    public void dropOnTheFieldJumpsPastTheTimeLimitStep()
    {
        startTutorial(Step.CARFIGHT_DRAG_AND_DROP);

        EventManager.Instance.Raise(new PutCarOnFieldEvent());

        Assert.Equal(new[] { Step.CARFIGHT_DRAG_AND_DROP, Step.CARFIGHT_SURVIVE }, m_started);
        Assert.Equal(Step.CARFIGHT_SURVIVE, saved());
    }

    [Theory]
    [InlineData(1, true, Step.SCOUT_POPUP_BROKEN_VEHICLE)]
    [InlineData(1, false, Step.NONE)]
    [InlineData(-1, true, Step.MAP_NEW_VEHICLE_POPUP)]
    public void generalChapterEndsAfterCarfightSurviveAndTheNextChapterFollowsFromThePlayersState(int areaId, bool broken, Step next)
    {
        startTutorial(Step.CARFIGHT_SURVIVE);
        changePlayer(user => user.AreaId = areaId);
        if (broken)
        {
            breakVehicle(1, 60);
        }

        end(Step.CARFIGHT_SURVIVE);

        Assert.Equal(1, PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 0));
        Assert.Equal(next, saved());
        Assert.Equal(next, m_started.Last());
        Assert.True(TutorialManager.isTutorialActive());
    }

    [Fact]
    public void upgradeChapterLeadsToTheFinishPopupWhichEndsTheTutorial()
    {
        startTutorial(Step.VEHICLE_ARROW_MAP, "GENERAL_BLOCKED_TUTOR", "BROKEN_VEHICLE_TUTOR");

        LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP);

        Assert.Equal(1, PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 0));
        Assert.Equal(Step.MAP_POPUP_FINISH, saved());

        end(Step.MAP_POPUP_FINISH);

        Assert.False(TutorialManager.isTutorialActive());
        Assert.Equal(Step.NONE, saved());

        m_started.Clear();
        new GameObject().AddComponent<TutorialManager>();
        tick();
        Assert.Empty(m_started);
    }

    [Fact]
    public void aPromptShowsWhileItsStepRunsAndHidesOnAnyEndOfIt()
    {
        startGame();
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", (int)Step.CARFIGHT_DRAG_AND_DROP);
        Dictionary<Step, GameObject> arrows = new Dictionary<Step, GameObject>();
        foreach (Step step in new[] { Step.CARFIGHT_DRAG_AND_DROP, Step.CARFIGHT_TIME_LIMIT, Step.CARFIGHT_SURVIVE })
        {
            GameObject promptGo = new GameObject(step.ToString());
            arrows[step] = child(promptGo, "Arrow");
            arrows[step].SetActive(false);
            ArrowPrompt prompt = promptGo.AddComponent<ArrowPrompt>();
            prompt.part = step;
            prompt.arrow = arrows[step];
        }
        new GameObject("TutorialManager").AddComponent<TutorialManager>();
        tick();

        Assert.True(arrows[Step.CARFIGHT_DRAG_AND_DROP].activeSelf);
        Assert.False(arrows[Step.CARFIGHT_SURVIVE].activeSelf);

        EventManager.Instance.Raise(new PutCarOnFieldEvent());

        Assert.False(arrows[Step.CARFIGHT_DRAG_AND_DROP].activeSelf);
        Assert.False(arrows[Step.CARFIGHT_TIME_LIMIT].activeSelf);
        Assert.True(arrows[Step.CARFIGHT_SURVIVE].activeSelf);

        end(Step.CARFIGHT_SURVIVE);

        Assert.False(arrows[Step.CARFIGHT_SURVIVE].activeSelf);
    }
}
