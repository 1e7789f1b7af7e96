using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Контроллер экрана гаража с машинами.
/// </summary>
public class GarageController : BaseGarageController
{

    [SerializeField]
    private VehicleInfoController m_infoPrefab = null;

    

    protected override void Start()
    {
		base.Start ();

        // Both lists use filter NONE, so the tip counts all vehicles. For example 3 open and 7
        // locked shows "UNLOCKED 3/10".
        List<VehicleUnion> lockedVehicles = GarageDBHelper.getLockedVehiclesData(0,GarageFilter.FilterType.NONE);
        List<VehicleUnion> openVehicles = GarageDBHelper.getOpenVehiclesData(0, GarageFilter.FilterType.NONE);

               
        if (m_unlockedTipText != null)
        {
            m_unlockedTipText.text = "UNLOCKED " + openVehicles.Count.ToString() + "/" + (lockedVehicles.Count + openVehicles.Count).ToString();
        }

    }

    protected override void returnToNormalState()
	{
		base.returnToNormalState();
	}
	
    /// <summary>
    ///    При нажатии по элементу в очереди
    /// </summary>
    /// <param name="scrollElement"></param>
    public override void onGarageItemClick(GarageScrollElement scrollElement)
    {
        // The tutorial is notified before any state changes.
        EventManager.Instance.Raise(new TutorialEvents.OnGaragePickerScrollElementTap());

        //Центрируем скролл на выбранном элементе
        m_garageScroll.centerToPosition(scrollElement.gameObject.transform.parent.parent.transform.localPosition.y);

		m_activeVehicleElement = scrollElement.vehicleElementData;
		m_activeCrewElement = scrollElement.crewElementData;
        //Закрыли доступ к скроллингу
        m_IsScroolInteracted = false;
        m_scrollUIItem.enabled = false;

        // The base version is called directly because this class overrides onInfoButtonClick with
        // an empty method.
        base.onInfoButtonClick(scrollElement);

        #region Логика, которую мы пропускаем мимо, создаем сразу кнопку информации


        VehicleInfoController viewScreen = (VehicleInfoController)Instantiate(m_infoPrefab);

        //Мы привязываем к информационному окошку фэйк состояний фэйк вычисляет состояния юнитов
        viewScreen.setupStateListeners(getUnitStateHelper());
		// Removing the handler before adding it keeps refresh from being registered twice.
		viewScreen.onNeedRefreshElementState -= scrollElement.refresh;
		viewScreen.onNeedRefreshElementState += scrollElement.refresh;



        viewScreen.setActiveVehicle(GarageDBHelper.getVehicleData(0, scrollElement.vehicleElementData.Id));

        m_currentInfoWindow = viewScreen.gameObject;
        Vector3 temp = m_currentInfoWindow.transform.position;
        // A fixed z puts the info window in front of the garage layers.
        temp.z = -21.45f;
        m_currentInfoWindow.transform.position = temp;
        
        
        //Добавим логику по кнопке "назад из lite"

        viewScreen.setBackButtonClollback(delegate () {

            // The window may already be gone, so it is checked before being destroyed.
            // onBackInfoClick checks again and also restores the scroll.
            if (m_currentInfoWindow)
            {
                Object.Destroy(m_currentInfoWindow);
                m_currentInfoWindow = null;
            }

            this.onBackInfoClick();

        });

        #endregion
    }

	//When you press use button
	public override void onUseButtonClick(GarageScrollElement scrollElement)
	{
	}

	//When you press info button
	public override void onInfoButtonClick(GarageScrollElement scrollElement)
	{
	}
	


}
