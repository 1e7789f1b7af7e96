/*
 * Fills one requirement plate and shows progress as current/needed. For a part type it shows the
 * part's icon and background; for a null part type it hides the icon and shows only the counter.
 * The text is tinted when the count falls short.
 */
using Scripts.Interfaces;
using UnityEngine;


public class UpgradeRequestPlate : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite m_tierPlate;
    [SerializeField]
    private tk2dSprite m_icon;
    [SerializeField]
    private tk2dSprite m_icon2;
    [SerializeField]
    private tk2dTextMesh m_text;
    [SerializeField]
    private tk2dTextMesh m_text2;
	[SerializeField]
	private	Color m_notEnoughColor;

	void Start ()
	{
	}

    void Update()
    {
    }

    public void setup(PartType partType, int currentCount, int needCount)
    {
        PartIconsHolder holder = Resources.Load<PartIconsHolder>("PartIconsHolder");
        if(partType != null)
        {
            m_icon2.gameObject.SetActive(false);
            m_text2.text = " ";
            m_icon.SetSprite(holder.getIcons((PartTypeId)partType.Id).menuIconName);
            m_text.text = currentCount + "/" + needCount;
            m_tierPlate.SetSprite(holder.getIcons((PartTypeId)partType.Id).menuIconBg);
        
        }
        else
        {
            m_icon.gameObject.SetActive(false);
            m_text.text = currentCount + "/" + needCount;
        }
		// Example: 3 of 5 gives "3/5" in the not-enough colour, while 5 of 5 or more keeps the
		// prefab's colour.
		if(currentCount < needCount)
		{
			m_text.color = m_notEnoughColor;
			m_text2.color = m_notEnoughColor;
		}
    }

}
