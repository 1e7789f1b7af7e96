/*
 * Shows the top-bar garage icon when any open vehicle is marked ALL_GOOD or has an upgrade
 * available. The check runs on enable and again after vehicle upgrade-state, soft currency and
 * part count events. It also records the earliest pending upgrade finish time, and Update re-runs
 * the check once that moment has passed.
 */
using System;
using UnityEngine;


/// <summary>
/// Класс управляющий состоянием иконки гаража на верхней панели
/// </summary>
public class GarageScreenReminder : MonoBehaviour
{
    [SerializeField]
    private GameObject m_upgradedIcon = null;

	private long m_nearestTime;

	private bool m_isMustUpdate;



	void OnEnable()
    {
		tryChangeStateOfIcon();

        // Removing before adding keeps a single subscription across repeated enables.
        EventManager.Instance.RemoveListener<UpdateUpgradedStateEvent>(onUpdateUpgradedStateEvent);
        EventManager.Instance.AddListener<UpdateUpgradedStateEvent>(onUpdateUpgradedStateEvent);

        EventManager.Instance.RemoveListener<SoftCurrencyChangeEvent>(onSoftCurrencyChangeEvent);
        EventManager.Instance.AddListener<SoftCurrencyChangeEvent>(onSoftCurrencyChangeEvent);

        EventManager.Instance.RemoveListener<UpdatePartMenuItem>(onPartCountChangeEvent);
        EventManager.Instance.AddListener<UpdatePartMenuItem>(onPartCountChangeEvent);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<UpdateUpgradedStateEvent>(onUpdateUpgradedStateEvent);
        EventManager.Instance.RemoveListener<SoftCurrencyChangeEvent>(onSoftCurrencyChangeEvent);
        EventManager.Instance.RemoveListener<UpdatePartMenuItem>(onPartCountChangeEvent);
    }

    private void tryChangeStateOfIcon()
	{
		// These are reset before the scan, so when no upgrade is pending, polling in Update stays
		// off.
		m_nearestTime = 0;
		m_isMustUpdate = false;
		// A temporary helper refreshes the stored vehicle upgrade states; Destroy removes it at
		// the end of the frame.
		UnitStateHelper usHelper_ = gameObject.AddComponent<UnitStateHelper>();
		usHelper_.forceUpdateVehicleUpgradeState();
		Destroy (usHelper_);

        var openVehicles = GarageDBHelper.getOpenVehiclesData(0, GarageFilter.FilterType.NONE);

        //Поиск даты завершения апгрейда машины
        openVehicles.ForEach(delegate (VehicleUnion obj) {

            if (obj.UpgradeFinishTime != 0)
            {
                // This keeps the smallest nonzero finish time, where 0 means no upgrade is
                // pending; for example, times of 500 and 300 leave 300.
                if (m_nearestTime == 0 || m_nearestTime > obj.UpgradeFinishTime)
                {
                    m_nearestTime = obj.UpgradeFinishTime;
                    m_isMustUpdate = true;
                }
            }

        });

        int index = openVehicles.FindIndex(x => x.IsUpgraded == SoftDefines.VehicleUpgradedState.ALL_GOOD);
        int index1 = openVehicles.FindIndex(x => GarageDBHelper.isVehicleUpgradeAvalible(0,x.Id));

		if (index != -1 || index1 != -1)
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
		if (m_isMustUpdate) 
        {
			System.DateTime now = DateTime.Now;
            // Finish times are DateTime binary values compared against local now, and once one is
            // reached the whole check runs again.
            if (DateTime.FromBinary(m_nearestTime).Subtract(now).TotalMilliseconds <= 0)
            {
                tryChangeStateOfIcon();
			}
        }
	}

    void onUpdateUpgradedStateEvent(UpdateUpgradedStateEvent e)
    {
        // Only vehicle upgrade changes affect this icon.
        if (e.upgradedUnitType == BaseInfoPopupController.InfoType.VEHICLE)
        {
			tryChangeStateOfIcon();
        }   
    }

    void onSoftCurrencyChangeEvent(SoftCurrencyChangeEvent e)
    {
        tryChangeStateOfIcon();
    }

    void onPartCountChangeEvent(UpdatePartMenuItem e)
    {
        tryChangeStateOfIcon();
    }
}
