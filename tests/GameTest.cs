using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Step = TutorialManager.TutorialSequence;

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

    protected static Amplitude.LoggedEvent lastLogged(string name)
    {
        return Amplitude.Instance.loggedEvents.Last(e => e.name == name);
    }

    protected static void tick(int frames = 1, float deltaTime = 1f / 30f)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.tick(deltaTime);
        }
    }

    /// <summary>
    /// One frame with the pointer at a world point, pressed or not; the scene's camera stands at the
    /// origin, 10 units high on the 1080-pixel screen (108 pixels a unit, 1920 wide).
    /// </summary>
    protected static void pointer(Vector2 world, bool pressed)
    {
        Input.simulatePointer(new Vector3(960f + 108f * world.x, 540f + 108f * world.y, 0f), pressed);
        tick();
    }

    // ---- the tutorial ----

    private GameObject m_tutorial;
    protected readonly Dictionary<Step, GameObject> m_prompts = new Dictionary<Step, GameObject>();

    /// <summary>The game started on the seed, at the saved step with the given chapters done.</summary>
    protected static void startAt(Step saved, params string[] doneChapters)
    {
        startGame();
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", (int)saved);
        foreach (string chapter in doneChapters)
        {
            PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_" + chapter, 1);
        }
    }

    /// <summary>
    /// A scene's tutorial objects, in place of the last scene's: the manager and one prompt a step,
    /// its object hidden until the step starts; a popup's object holds its OK button.
    /// </summary>
    protected void tutorialScene(Step[] popups, params Step[] arrows)
    {
        if (m_tutorial != null)
        {
            UnityEngine.Object.Destroy(m_tutorial);
        }
        m_tutorial = inactive("Tutorial");
        m_tutorial.AddComponent<TutorialManager>();
        foreach (Step step in popups.Concat(arrows))
        {
            GameObject prompt = child(m_tutorial, step.ToString());
            m_prompts[step] = child(prompt, "Prompt");
            m_prompts[step].SetActive(false);
            TutorialPromptController controller = set(prompt.AddComponent<TutorialPromptController>(), "m_part", step);
            set(controller, "m_promptObject", m_prompts[step]);
            if (popups.Contains(step))
            {
                button(child(m_prompts[step], "OK"), prompt, "okButtonClick");
            }
        }
        m_tutorial.SetActive(true);
        tick();
    }

    /// <summary>Checks that the step's prompt shows, does the step (by default presses its OK) and checks that the prompt hides.</summary>
    protected void doStep(Step step, Action action = null)
    {
        Assert.True(m_prompts[step].activeSelf);
        (action ?? (() => press(m_prompts[step], "okButtonClick")))();
        Assert.False(m_prompts[step].activeSelf);
    }

    protected static Step saved()
    {
        return (Step)PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 0);
    }

    /// <summary>Presses the button under root that calls the given handler.</summary>
    protected static void press(GameObject root, string method)
    {
        Assert.True(root.GetComponentsInChildren<tk2dUIItem>().Single(i => i.SendMessageOnClickMethodName == method).simulateClick());
    }

    // ---- the data the tests change and read ----

    protected static List<T> listen<T>() where T : GameEvent
    {
        List<T> raised = new List<T>();
        EventManager.Instance.AddListener<T>(raised.Add);
        return raised;
    }

    protected static void save(object row)
    {
        DBProvider.instance<I_DBProvider>().updateRowValue(row);
    }

    protected static void changePlayer(Action<User> change)
    {
        User user = UserDBHelper.getPlayerData();
        change(user);
        UserDBHelper.updatePlayer(user);
    }

    /// <summary>
    /// What AreaMapController.enterAreaInternal writes: the area's start point, no destination,
    /// the start point added to the visited ones.
    /// </summary>
    protected static void enterArea(int areaId)
    {
        Area area = MapDBHelper.getArea(areaId);
        changePlayer(user =>
        {
            user.LocationId = area.StartPointId;
            user.AreaId = area.Id;
            user.DestinationId = -1;
            user.Position = 0;
            user.VisitedLocations = MapDBHelper.updateVisitedPoints(user.VisitedLocations, area.StartPointId);
        });
    }

    protected static Vehicle vehicle(int id)
    {
        return DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, id);
    }

    protected static Crew crew(int id)
    {
        return DBProvider.instance<I_GarageDBProvider>().getCrewForUserWithId(id, 0);
    }

    protected static int partQty(int partTypeId)
    {
        return PartsDBHelper.getPart(0, partTypeId).Qty;
    }

    protected static void breakVehicle(int id, double minutesLeft)
    {
        Vehicle broken = vehicle(id);
        broken.IsBroken = 1;
        broken.RecoverFinishTime = DateTime.Now.AddMinutes(minutesLeft).ToBinary();
        save(broken);
    }

    // ---- scene objects as a scene file holds them ----

    /// <summary>
    /// An inactive object: a holder of prefabs (assets stay out of the scene until instantiated),
    /// or a part of the scene whose fields are set before it wakes.
    /// </summary>
    protected static GameObject inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    protected static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    protected static T add<T>(GameObject parent, string name) where T : Component => child(parent, name).AddComponent<T>();

    /// <summary>
    /// A touchable item sending its click to the target as the inspector's SendMessage setting does.
    /// </summary>
    protected static tk2dUIItem button(GameObject go, GameObject target, string method)
    {
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    /// <summary>
    /// Unit icons are art: the GarageItemSpriteSettings asset's body and crew prefab references
    /// get one blank icon with a gun sprite, kept under the assets holder.
    /// </summary>
    protected static void blankUnitIcons(GameObject assets)
    {
        GameObject icon = child(assets, "UnitIcon");
        icon.AddComponent<UnitIconGunSpriteRef>().gunSprite = add<tk2dSprite>(icon, "Gun");
        GarageItemSpriteSettings sprites = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
        for (int id = 1; id <= 5; id++)
        {
            sprites.setIconBodyPrefab(Math.Min(id, 3), icon);
            sprites.setIconCrewPrefab(id, icon);
        }
    }
}
