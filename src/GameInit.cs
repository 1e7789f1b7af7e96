/*
 * Startup entry point for the first GUI scene. Start cancels pending local notifications, repairs
 * a tutorial that was interrupted and stored in PlayerPrefs, runs each initializer from the
 * inspector list in order, and then picks the next scene from the user's saved map position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс инициализирует все важные объекты в первой GUI сцене.
/// </summary>
public class GameInit : MonoBehaviour
{

    [System.Serializable]
    public abstract class GameInitializer : MonoBehaviour
    {
        public abstract void init();
    }


    [SerializeField]
    private LoadScene m_loadScene = null;

    [SerializeField]
    private List<GameInitializer> m_gameInitializerList = new List<GameInitializer>();

    private void Start()
    {

        LocalNotificationsHelper.cancelAll();

        // Восстанавливаем состояние туториала, если он был прерван на середине.
        int tutorialPart = PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 1);

        // For parts 2 through 17, all prefs are wiped and the database is restored, so the
        // tutorial restarts; for example, part 10 goes back to part 1.
        if (tutorialPart > 1 && tutorialPart < 18)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 1);
            DBProvider.instance<I_DBProvider>().restoreDB();
        }
        else if (tutorialPart > 22 && tutorialPart < 37)
        {
            // For parts 23 through 36, the tutorial jumps to part 38, and for parts above 32 the
            // assign-upgrade chapter flag is also set to 1.
            if (tutorialPart > 32)
            {
                PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 1);
            }
            PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 38);
        }
        else if (tutorialPart > 18 && tutorialPart < 22)
        {
            // For parts 19 through 21, the tutorial jumps to 38, and part 21 also sets the
            // broken-vehicle flag. Parts 1, 18, 22 and 37 or higher are left unchanged.
            if (tutorialPart > 20)
            {
                PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_BROKEN_VEHICLE_TUTOR", 1);
            }
            PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 38);
        }

        // The initializers run after the tutorial repair, so they see the reset data.
        foreach (GameInitializer gi in m_gameInitializerList)
        {
            gi.init();
        }

        User user = MapDBHelper.getUser();

        // An AreaId of -1 loads the areas map, a DestinationId of -1 loads the map, and any other
        // position loads the rival scout scene.
        if (user.AreaId == -1)
        {
            m_loadScene.loadSceneAsync(LoadScene.GameScenes.AREAS_MAP);
        }
        else if (user.DestinationId == -1)
        {
            m_loadScene.loadSceneAsync(LoadScene.GameScenes.MAP);
        }
        else
        {
            m_loadScene.loadSceneAsync(LoadScene.GameScenes.RIVAL_SCOUT);
        }

    }
}
