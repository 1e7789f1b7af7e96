/*
 * Shows the level needed to unlock an area while the player's XP level is below it and hides the
 * text otherwise. The view refreshes at Start and on each XP change. The text mesh's authored text
 * is kept as a format string, with {0} taking the minimal level.
 */
using UnityEngine;

public class AreaUnlockLevelView : MonoBehaviour
{
	[SerializeField]
	private AreaIconModel m_areaIconModel;

    [SerializeField]
    private tk2dTextMesh m_text;

    private string m_textFormat;

    private void Awake()
    {
        // This is read once in Awake, before the first Format overwrites the text; reading it
        // later would lose the placeholder.
        m_textFormat = m_text.text;
    }

    void updateView()
    {
        User player = UserDBHelper.getPlayerData();
        if (m_areaIconModel != null)
        {
            Area area = MapDBHelper.getArea(m_areaIconModel.areaId);
            m_text.gameObject.SetActive(player.XPLevel < area.MinimalLevel);
            m_text.text = string.Format(m_textFormat, area.MinimalLevel);

        }
    }

    void Start()
    {
        updateView();
    }

    void OnEnable()
    {
        EventManager.Instance.RemoveListener<XPChangeEvent>(onXPChanged);
        EventManager.Instance.AddListener<XPChangeEvent>(onXPChanged);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<XPChangeEvent>(onXPChanged);
    }

    void onXPChanged(XPChangeEvent e)
    {
        updateView();
    }
}
