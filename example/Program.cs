// The engine's part of the start: loads the first scene, Init, as the scene file would hold it,
// then runs the player loop for a few frames.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each component is added while its object is inactive, so Unity holds back Awake and OnEnable
/// until that object is activated. Private fields can be set first, as a loaded scene would have
/// them.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameObject initGo = new GameObject("GameInit");
        initGo.SetActive(false);
        GameInit gameInit = initGo.AddComponent<GameInit>();
        LoadScene loadScene = initGo.AddComponent<LoadScene>();
        // These four objects are active, so each initializer's Awake runs during AddComponent,
        // before GameInit itself wakes.
        List<GameInit.GameInitializer> initializers = new List<GameInit.GameInitializer>
        {
            new GameObject("DBInit").AddComponent<DBInit>(),
            new GameObject("AFInit").AddComponent<AFInit>(),
            new GameObject("AmplitudeInit").AddComponent<AmplitudeInit>(),
            new GameObject("LocalNotificationsInit").AddComponent<LocalNotificationsInit>(),
        };
        setField(gameInit, "m_loadScene", loadScene);
        setField(gameInit, "m_gameInitializerList", initializers);

        GameObject soundGo = new GameObject("SoundPlayer");
        soundGo.SetActive(false);
        SoundPlayer soundPlayer = soundGo.AddComponent<SoundPlayer>();
        setField(soundPlayer, "m_audioBank", Resources.Load<AudioBank>("AudioBank"));
        // The sound object is activated before the init object, so SoundPlayer's Awake runs before
        // GameInit's and LoadScene's.
        soundGo.SetActive(true);
        initGo.SetActive(true);

        for (int frame = 0; frame < 5; frame++)
        {
            // Five ticks of 1/30 s advance about 0.167 s of game time.
            PlayerLoop.tick(1f / 30f);
        }
        PlayerLoop.sendApplicationQuit();

        Debug.Log("Active scene: " + SceneManager.GetActiveScene().name);
    }

    private static void setField(object target, string name, object value)
    {
        // GetField with NonPublic sees only fields declared on the runtime type, not private
        // fields of a base class. A missing name gives null, and SetValue then throws.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
