/*
 * Opens the defense log popup when DefenseLogInitializedEvent arrives. It needs the map model to
 * hold at least one log entry and the tutorial state stored in PlayerPrefs to allow it. The popup
 * becomes a child of this object at its local origin, and its showing is logged to analytics.
 */
using UnityEngine;

public class DefenseLogPopupsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_defenseLogPopupPrefab;

    [SerializeField]
    private MapModel m_mapModel;

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<DefenseLogInitializedEvent>(onDefenseLogInitialized);
    }

    private void OnEnable()
    {
        EventManager.Instance.RemoveListener<DefenseLogInitializedEvent>(onDefenseLogInitialized);
        EventManager.Instance.AddListener<DefenseLogInitializedEvent>(onDefenseLogInitialized);
    }

    private void onDefenseLogInitialized(DefenseLogInitializedEvent e)
    {
        // Missing keys default to part 1 and flag 0. Either part 38 or a flag of 1 passes, so part
        // 12 with flag 0 shows nothing.
        int CURRENT_TUTORIAL_PART = PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 1);
        int STATE_TUTORIAL_CHAPTER_END_TUTOR = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
        if(CURRENT_TUTORIAL_PART == 38 || STATE_TUTORIAL_CHAPTER_END_TUTOR == 1)
        {
            if (m_mapModel.defenseLog != null && m_mapModel.defenseLog.Count > 0)
            {
                GameAnalyticsController.logEvent(Analytics.GeneralType.DEFENSE_LOG, Analytics.PartType.SCREEN, Analytics.EventType.SHOWN);
                GameObject popup = Instantiate(m_defenseLogPopupPrefab, this.transform) as GameObject;
                popup.transform.localPosition = Vector3.zero;
            }
        }
    }
}
