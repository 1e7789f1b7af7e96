/*
 * Shows an icon while any open crew member is upgraded or can be upgraded. The check runs on
 * enable, on crew upgrade events and on soft currency changes. It also runs from Update once the
 * earliest running upgrade finish time has passed, and each run recomputes that time.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreLib;

public class CrewScreenReminder : MonoBehaviour
{
	[SerializeField]
	private GameObject m_upgradedIcon;

    private long m_nearestTime;

    private bool m_isMustUpdate;

    void OnEnable()
    {
        tryChangeStateOfIcon();

        // Removing before adding keeps a single subscription if OnEnable runs again without
        // OnDisable.
        EventManager.Instance.RemoveListener<UpdateUpgradedStateEvent>(onUpdateUpgradedStateEvent);
        EventManager.Instance.AddListener<UpdateUpgradedStateEvent>(onUpdateUpgradedStateEvent);

        EventManager.Instance.RemoveListener<SoftCurrencyChangeEvent>(onSoftCurrencyChangeEvent);
        EventManager.Instance.AddListener<SoftCurrencyChangeEvent>(onSoftCurrencyChangeEvent);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<UpdateUpgradedStateEvent>(onUpdateUpgradedStateEvent);
        EventManager.Instance.RemoveListener<SoftCurrencyChangeEvent>(onSoftCurrencyChangeEvent);
    }

    private void tryChangeStateOfIcon()
    {
        m_nearestTime = 0;
        m_isMustUpdate = false;

        // A UnitStateHelper is added only to force the crew upgrade state to update, and is then
        // destroyed at once.
        UnitStateHelper stateHelper = gameObject.AddComponent<UnitStateHelper>();
        stateHelper.forceUpdateCrewUpgradeState();
        Destroy(stateHelper);

        List<CrewUnion> crew = GarageDBHelper.getOpenCrewData(0);
      
        crew.ForEach((obj) => 
        {
            if (obj.UpgradeFinishTime != 0)
            {
                // This keeps the smallest UpgradeFinishTime, so the next check in Update comes when
                // the earliest running upgrade ends.
                if (m_nearestTime == 0 || m_nearestTime > obj.UpgradeFinishTime)
                {
                    m_nearestTime = obj.UpgradeFinishTime;
                    m_isMustUpdate = true;
                }
            }
        });

        int isUpgradedIndex = crew.FindIndex(x => x.IsUpgraded == 1);
        int canUpgrade = crew.FindIndex(x => GarageDBHelper.isCrewUpgradeAvalible(0, x.Id));

        if (isUpgradedIndex != -1 || canUpgrade != -1)
        {
            m_upgradedIcon.SetActive(true);
        }
        else
        {
            m_upgradedIcon.SetActive(false);
        }
    }


    void Update()
    {
        if(m_isMustUpdate)
        {
            System.DateTime convertedTime = System.DateTime.Now;
            // m_nearestTime is read as a DateTime binary value; a zero or negative difference
            // means the earliest upgrade has finished.
            double result = System.DateTime.FromBinary(m_nearestTime).Subtract(convertedTime).TotalMilliseconds;

            if (result <= 0)
            {   
                tryChangeStateOfIcon();
            }
        }
    }

    private void onUpdateUpgradedStateEvent(UpdateUpgradedStateEvent e)
    {
        // Only crew upgrades affect this icon; events for other unit types are ignored.
        if(e.upgradedUnitType == BaseInfoPopupController.InfoType.CREW)
        {
            tryChangeStateOfIcon();
        }
    }

    private void onSoftCurrencyChangeEvent(SoftCurrencyChangeEvent e)
    {
        tryChangeStateOfIcon();
    }
}
