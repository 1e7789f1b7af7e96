/*
 * Drives the crew garage window. On start it shows how many crew are unlocked out of all crew.
 * Clicking a crew cell opens a CrewInfoController for that crew, which refreshes the cell through
 * onNeedRefreshElementState and is destroyed by its back button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CrewWindowController : BaseGarageController {
    [SerializeField]
    private CrewInfoController m_infoPrefab;

    protected override void Start()
    {
        base.Start();

        List<CrewUnion> availableCrew = GarageDBHelper.getLockedCrewData(0);
        List<CrewUnion> openCrew = GarageDBHelper.getOpenCrewData(0);

        if (m_unlockedTipText != null)
        {
            // availableCrew holds the locked list, so the total is open plus locked: 3 open and 5
            // locked reads UNLOCKED 3/8.
            m_unlockedTipText.text = "UNLOCKED " + openCrew.Count.ToString() + "/" + (availableCrew.Count + openCrew.Count).ToString();
        }
    }

    public override void onGarageItemClick(GarageScrollElement scrollElement)
    {
        base.onInfoButtonClick(scrollElement);

        CrewInfoController cic = GameObject.Instantiate(m_infoPrefab) as CrewInfoController;
        cic.setupStateListeners(getUnitStateHelper());
        // Removing the handler before adding it keeps the cell's refresh subscribed only once.
        cic.onNeedRefreshElementState -= scrollElement.refresh;
        cic.onNeedRefreshElementState += scrollElement.refresh;
        cic.setActiveCrew(GarageDBHelper.getCrewData(0, scrollElement.crewElementData.Id));
        m_currentInfoWindow = cic.gameObject;

        Vector3 newPos = m_currentInfoWindow.transform.position;
        newPos.z = -21.45f;
        m_currentInfoWindow.transform.position = newPos;

        // The back callback destroys the window only if it still exists, then always calls
        // onBackInfoClick.
        cic.setBackButtonClollback(() => {
            if (m_currentInfoWindow)
            {
                GameObject.Destroy(m_currentInfoWindow);
                m_currentInfoWindow = null;
            }
            onBackInfoClick();
        });
    }

    public override void onInfoButtonClick(GarageScrollElement scrollElement)
    {
    }
}
