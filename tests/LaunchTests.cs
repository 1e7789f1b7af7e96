/*
 * Launches the game through the test harness and checks what happens at start. This covers the
 * database file and analytics keys, the events logged on a first launch versus a repeat one, the
 * repair of a saved tutorial step, scene loading with its tutorial and music events, and what
 * pausing does to analytics sessions and local notifications. restart() followed by startGame() is
 * used as a second launch over the same stored data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void firstStartBuildsTheDatabaseAndOpensTheAreasMapThenASecondStartKeepsIt()
    {
        startGame();

        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(persistentPath, DBProvider.dbName)));
        Assert.Equal(GameSettings.APPSFLYER_DEV_KEY, AppsFlyer.devKey);
        Assert.Equal(GameSettings.ANDROID_PACKAGE_NAME, AppsFlyer.appId);
        Assert.Equal(GameSettings.AMPLITUDE_API_KEY, Amplitude.Instance.apiKey);
        // A first launch logs exactly these four events in this order; the pause test skips them
        // by count.
        Assert.Equal(new[] { "LAUNCH_FIRST_TIME", "CURRENCY_HARD_RECEIVED", "CURRENCY_SOFT_RECEIVED", "GAME_SESSION_START" }, loggedEvents());
        Assert.Equal("AreasMap", SceneManager.GetActiveScene().name);
        string uuid = DBProvider.instance<I_UserDBProvider>().getAnalyticsData().Uuid;
        Assert.NotEqual(string.Empty, uuid);

        restart();
        startGame();

        // The second launch logs only the session start, keeps the same uuid and raises the
        // session counter to 2.
        Assert.Equal(new[] { "GAME_SESSION_START" }, loggedEvents());
        AnalyticsData analytics = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
        Assert.Equal(uuid, analytics.Uuid);
        Assert.Equal(2, analytics.Session);
    }

    /// <summary>
    /// A saved part below 18 wipes progress: other prefs are cleared, the player returns to 1000
    /// soft currency and the tutorial restarts at 1. Parts 25 and 34 keep everything and resume at
    /// 38, and only 34 also sets the upgrade-chapter flag.
    /// </summary>
    [Theory]
    [InlineData(5, 1, 0)]
    [InlineData(25, 38, 0)]
    [InlineData(34, 38, 1)]
    public void startRepairsAnInterruptedTutorial(int savedPart, int repairedPart, int upgradeChapterFlag)
    {
        startGame();
        // A soft-currency value of 5 marks whether the player data survived the repair.
        changePlayer(user => user.SoftCurrency = 5);
        restart();
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", savedPart);
        PlayerPrefs.SetInt("SOME_SETTING", 7);

        startGame();

        Assert.Equal(repairedPart, PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 0));
        Assert.Equal(upgradeChapterFlag, PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 0));
        bool wiped = savedPart < 18;
        Assert.Equal(wiped ? 0 : 7, PlayerPrefs.GetInt("SOME_SETTING", 0));
        Assert.Equal(wiped ? 1000 : 5, player().SoftCurrency);
    }

    [Fact]
    public void loadSceneRaisesMusicAndTutorialEventsAndRedirectsTheRivalScoutTutorial()
    {
        startGame();
        List<GameEvent> raised = new List<GameEvent>();
        EventManager.Instance.AddListener<TutorialEvents.TutorialGoToMapEvent>(raised.Add);
        EventManager.Instance.AddListener<SoundEvents.Play>(raised.Add);
        EventManager.Instance.AddListener<SoundEvents.Stop>(raised.Add);
        // At tutorial part 9, loading the rival scout scene opens its tutorial variant instead.
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 9);

        LoadScene.loadSceneStatic(LoadScene.GameScenes.RIVAL_SCOUT);

        Assert.Equal("RivalScoutTutorial", SceneManager.GetActiveScene().name);
        // Events arrive as go-to-map, then a stop on audio source 101, then looping exploration
        // music in the music group.
        Assert.IsType<TutorialEvents.TutorialGoToMapEvent>(raised[0]);
        Assert.Equal(101, ((SoundEvents.Stop)raised[1]).audioSourceItemId);
        SoundEvents.Play music = (SoundEvents.Play)raised[2];
        Assert.Equal(AudioIDs.EXPLORATION_MUSIC_01, music.audioId);
        Assert.Equal(SoundEvents.Play.PlayType.LOOP, music.playType);
        Assert.Equal(SoundEvents.Group.MUSIC, music.soundGroup);

        raised.Clear();
        // Loading the same scene again raises no new Play event, so running music is not
        // restarted.
        LoadScene.loadSceneStatic(LoadScene.GameScenes.RIVAL_SCOUT);

        Assert.Equal("RivalScoutTutorial", SceneManager.GetActiveScene().name);
        Assert.False(raised.OfType<SoundEvents.Play>().Any());
    }

    [Fact]
    public void pausingEndsTheAnalyticsSessionAndResumingStartsANewOne()
    {
        startGame();

        PlayerLoop.sendApplicationPause(true);
        PlayerLoop.sendApplicationPause(false);

        // Skip(4) drops the first-launch events; the pause ends the session, the resume starts
        // one, and the counter reaches 2.
        Assert.Equal(new[] { "GAME_SESSION_END", "GAME_SESSION_START" }, loggedEvents().Skip(4));
        Assert.Equal(2, DBProvider.instance<I_UserDBProvider>().getAnalyticsData().Session);
    }

    [Fact]
    public void pausingCancelsAndSchedulesTheTwoLocalNotifications()
    {
        startGame();

        PlayerLoop.sendApplicationPause(true);
        PlayerLoop.sendApplicationPause(false);
        // After pause, resume, pause only two notifications are left, so each pause replaces the
        // earlier ones rather than adding to them; they fire after 24 and 26 hours.
        PlayerLoop.sendApplicationPause(true);

        var scheduled = NotificationManager.scheduledNotifications;
        Assert.Equal(2, scheduled.Count);
        Assert.Equal(TimeSpan.FromHours(24), scheduled[0].delay);
        Assert.Equal("Your convoy is waiting", scheduled[0].title);
        Assert.Equal("The roads are open. Come back and lead your convoy!", scheduled[0].message);
        Assert.Equal(TimeSpan.FromHours(26), scheduled[1].delay);
        Assert.Equal("Rivals are on the move", scheduled[1].title);
        Assert.Equal("Rival convoys are taking your routes. Drive out and stop them!", scheduled[1].message);
    }
}
