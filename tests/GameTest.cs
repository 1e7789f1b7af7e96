using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, a fresh persistent folder (so the database is built anew
/// from seed.sql) and the game's static caches emptied, as at a new start of the game.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string persistentPath;

    protected GameTest()
    {
        persistentPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(persistentPath);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", persistentPath);
        restart();
    }

    public void Dispose()
    {
        PlayerLoop.reset();
    }

    protected static void setStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>
    /// Sets a serialized field as the scene file would.
    /// </summary>
    protected static T set<T>(T component, string field, object value)
    {
        for (Type type = component.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (info != null)
            {
                info.SetValue(component, value);
                return component;
            }
        }
        throw new ArgumentException(field);
    }

    /// <summary>
    /// A new start of the game on the same persistent folder: the engine and the game's static
    /// caches are emptied (PlayerPrefs too, so tests set theirs after this).
    /// </summary>
    protected static void restart()
    {
        PlayerLoop.reset();
        setStatic(typeof(DBProvider), "_instance", null);
        setStatic(typeof(EventManager), "instance", null);
        setStatic(typeof(UserDBHelper), "m_generalUser", null);
        AnalyticsGeneralParamsCollector.isChanged = true;
    }

    /// <summary>
    /// Loads the Init scene as the engine does (GameInit with its LoadScene and initializers) and
    /// runs its first two frames.
    /// </summary>
    protected static void startGame()
    {

        GameObject initGo = new GameObject("GameInit");
        initGo.SetActive(false);
        GameInit gameInit = initGo.AddComponent<GameInit>();
        set(gameInit, "m_loadScene", initGo.AddComponent<LoadScene>());
        set(gameInit, "m_gameInitializerList", new List<GameInit.GameInitializer>
        {
            new GameObject().AddComponent<DBInit>(),
            new GameObject().AddComponent<AFInit>(),
            new GameObject().AddComponent<AmplitudeInit>(),
            new GameObject().AddComponent<LocalNotificationsInit>(),
        });
        initGo.SetActive(true);
        tick(2);
    }

    protected static User player()
    {
        return DBProvider.instance<I_UserDBProvider>().getUserWithId(0);
    }

    protected static List<string> loggedEvents()
    {
        return Amplitude.Instance.loggedEvents.Select(e => e.name).ToList();
    }

    protected static void tick(int frames = 1, float deltaTime = 1f / 30f)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.tick(deltaTime);
        }
    }
}
