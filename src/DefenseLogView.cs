/*
 * Summarises the defense log in a popup: the counts of won and lost fights, the number of log
 * entries in the description, and the net change of coins and of each cargo type. The map model is
 * found in the scene in Awake. Start captures the description's authored text as a format string
 * before the first redraw overwrites it. Each net value is shown without its sign and colored
 * instead, and its sign object is shown only when the value is nonzero.
 */
using UnityEngine;

public class DefenseLogView : MonoBehaviour
{
    private MapModel m_mapModel;

    /// <summary>
    /// The description's authored text, with {0} taking the number of log entries.
    /// </summary>
    private string m_descriptionFormat;
    [SerializeField]
    private GameObject m_popupObject;

    [SerializeField]
    private tk2dTextMesh m_descriptionText;

    [SerializeField]
    private tk2dTextMesh m_winQtyText;

    [SerializeField]
    private tk2dTextMesh m_defeatQtyText;

    [SerializeField]
    private tk2dTextMesh m_coinsText;

    [SerializeField]
    private tk2dTextMesh m_ammoText;

    [SerializeField]
    private tk2dTextMesh m_foodText;

    [SerializeField]
    private tk2dTextMesh m_medicinesText;

    [SerializeField]
    private GameObject m_coinsSign;

    [SerializeField]
    private GameObject m_ammoSign;

    [SerializeField]
    private GameObject m_foodSign;

    [SerializeField]
    private GameObject m_medicinesSign;

    [SerializeField]
    private Color m_earnColor;

    [SerializeField]
    private Color m_lostColor;

    [SerializeField]
    private Color m_defaultColor;

    private void Awake()
    {
        m_mapModel = FindObjectOfType<MapModel>();
    }

    /// <summary>
    /// The magnitude is shown and the color carries the direction: 15 shows "15" in the earn color,
    /// -15 shows "15" in the lost color, and 0 shows "0" in the default color.
    /// </summary>
    void setValue(tk2dTextMesh textMesh, int value)
    {
        textMesh.text = Mathf.Abs(value).ToString();
        if (value > 0)
        {
            textMesh.color = m_earnColor;
        }
        else if (value < 0)
        {
            textMesh.color = m_lostColor;
        }
        else
        {
            textMesh.color = m_defaultColor;
        }
    }

    void updateView()
    {
        m_winQtyText.text = m_mapModel.calcEventQty(FightEvent.Result.WIN).ToString();
        m_defeatQtyText.text = m_mapModel.calcEventQty(FightEvent.Result.DEFEAT).ToString();
        m_descriptionText.text = string.Format(m_descriptionFormat, m_mapModel.defenseLog.Count);
        setValue(m_coinsText, m_mapModel.calcCoinsSum());
        setValue(m_ammoText, m_mapModel.calcCargoSum(ResourceType.AMMO));
        setValue(m_foodText, m_mapModel.calcCargoSum(ResourceType.FOOD));
        setValue(m_medicinesText, m_mapModel.calcCargoSum(ResourceType.MEDICINES));

        // A sign object stays visible for both gains and losses and is hidden only for a zero
        // total.
        m_coinsSign.SetActive(!(m_mapModel.calcCoinsSum() == 0));
        m_ammoSign.SetActive(!(m_mapModel.calcCargoSum(ResourceType.AMMO) == 0));
        m_foodSign.SetActive(!(m_mapModel.calcCargoSum(ResourceType.FOOD) == 0));
        m_medicinesSign.SetActive(!(m_mapModel.calcCargoSum(ResourceType.MEDICINES) == 0));
    }

    void Start()
    {
        m_descriptionFormat = m_descriptionText.text;
        updateView();
    }

    void close()
    {
        Destroy(m_popupObject);
    }
}
