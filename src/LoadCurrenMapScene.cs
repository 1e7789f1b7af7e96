using UnityEngine;

/// <summary>
/// Button that returns to the map scene the player was last on.
/// </summary>
public class LoadCurrenMapScene : MonoBehaviour
{
    private static LoadScene.GameScenes m_currentScene = LoadScene.GameScenes.AREAS_MAP;

    /// <summary>
    /// Remembers the scene when it is one of the two maps.
    /// </summary>
    public static void setCurrenScene(LoadScene.GameScenes scene)
    {
        if (scene == LoadScene.GameScenes.MAP || scene == LoadScene.GameScenes.AREAS_MAP)
        {
            m_currentScene = scene;
        }
    }

    public void onClick()
    {
        LoadScene.loadSceneStatic(m_currentScene);
    }
}
