/*
 * Runs a linear tutorial. The current step is saved in PlayerPrefs as CURRENT_TUTORIAL_PART, and
 * four chapter-completion flags are saved beside it. Game and UI events handled here raise
 * TutorialPartEnd only while their step is current. onTutorialPartEnd then logs analytics, updates
 * the chapter flags, and either moves to the next step or resets to NONE and picks the next
 * chapter's entry step. It then raises TutorialPartStart so the matching TutorialPartController
 * can react. OnEnable loads the step before Start announces it.
 */
using UnityEngine;
using System.Collections.Generic;


public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Each value equals the TutorialSequence number of its chapter's first step: 1 is
	/// AREAS_MAP_INIT_POPUP, 18 is SCOUT_POPUP_BROKEN_VEHICLE, 22 is MAP_NEW_VEHICLE_POPUP and 37
	/// is MAP_POPUP_FINISH. The PlayerPrefs flag keys contain these member names as literal text.
	/// </summary>
	public enum TutorialChapter
	{
		GENERAL_BLOCKED_TUTOR 		= 1,
		BROKEN_VEHICLE_TUTOR 		= 18,
		ASSIGN_UPGRADE_TUTOR 		= 22,
		END_TUTOR 					= 37
	} 
	
	/// <summary>
	/// Steps are numbered consecutively from 1, so NONE is 38. The order matters: onTutorialPartEnd
	/// advances with ++ and picks analytics stages with &lt; comparisons, and the step is saved as
	/// a plain int. Inserting or reordering members therefore shifts saved progress.
	/// </summary>
	public enum TutorialSequence
	{
		AREAS_MAP_INIT_POPUP = 1,
		AREAS_MAP_SCROLL_POPUP,
		AREAS_MAP_BACK_SCROLL_POPUP,
		AREAS_MAP_ARROW_CITY,
		AREAS_MAP_ARROW_BUTTON,
		MAP_SCROLL_WAIT_POPUP,
		MAP_ARROW_POINT,
		MAP_ARROW_POINT_BUTTON,
		SCOUT_POPUP,
		SCOUT_ARROW_RIVAL,
		SCOUT_ARROW_RIVALBUTTON,
		CARFIGHT_ARROW_POPUP_RIVAL,
		CARFIGHT_ARROW_POPUP_JUNCTION,
		CARFIGHT_DRAG_AND_DROP,
		CARFIGHT_TIME_LIMIT,
		CARFIGHT_DRAG_AND_DROP2,
		CARFIGHT_SURVIVE,
		SCOUT_POPUP_BROKEN_VEHICLE,
		SCOUT_ARROW_CONVOY,
		CONVOY_ARROW_REPAIR_BUTTON,
		CONVOY_ARROW_MAP,
		MAP_NEW_VEHICLE_POPUP,
		MAP_NEW_VEHICLE_CONVOY_BUTTON,
		CONVOY_ARROW_EMPTY_SLOT,
		CONVOY_PICKER_ARROW_VEHICLE,
		CONVOY_PICKER_VEHICLE_BUTTON_USE,
		CONVOY_NEW_VEHICLE_ARROW_MAP,
		CONGRATS_POPUP_MAP,
		MAP_ARROW_NEXT_AREA,
		MAP_ARROW_NEXT_AREA_ACCEPT,
		MAP_UPGRADE_AVAILABLE_POPUP,
		MAP_ARROW_VEHICLE_BUTTON,
		VEHICLE_ARROW_SCROLL_ELEMENT,
		VEHICLE_INFO_POPUP_ARROW_UPGRADE_BUTTON,
		VEHICLE_INFO_POPUP_ARROW_COMPLETE_UPGRADE_BUTTON,
		VEHICLE_ARROW_MAP,
		MAP_POPUP_FINISH,
		NONE
	}
	
	/// <summary>
	/// Current step as an int, kept in step with the CURRENT_TUTORIAL_PART preference. It holds
	/// NONE (38) between chapters or when no chapter applies.
	/// </summary>
	private int m_tutorialPart;
	
	/// <summary>
	/// Reads the END_TUTOR flag directly, so it needs no instance. A missing key defaults to 0,
	/// which counts as active.
	/// </summary>
	public static bool isTutorialActive()
	{
		int state = PlayerPrefs.GetInt( "STATE_TUTORIAL_CHAPTER_END_TUTOR", 0 );
		if( state == 0 )
			return true;	
		else
			return false;
	}
	
	
	void OnEnable()
	{		
		// With no saved key the tutorial starts at AREAS_MAP_INIT_POPUP. A saved NONE is then
		// replaced by the next chapter's entry step, if one applies.
		m_tutorialPart = PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", (int)TutorialSequence.AREAS_MAP_INIT_POPUP);
		tryStartTutorialChapter();
		
		// Each handler is removed before being added, so enabling the component again never
		// registers it twice.
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialPartEnd>(onTutorialPartEnd);
		EventManager.Instance.AddListener<TutorialEvents.TutorialPartEnd>(onTutorialPartEnd);
		
		EventManager.Instance.RemoveListener<CapitalCitySelectedEvent>(onCapitalCitySelectedEvent);
		EventManager.Instance.AddListener<CapitalCitySelectedEvent>(onCapitalCitySelectedEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialGoToMapEvent>(onTutorialGoToMapEvent);
		EventManager.Instance.AddListener<TutorialEvents.TutorialGoToMapEvent>(onTutorialGoToMapEvent);
		
		EventManager.Instance.RemoveListener<EnterAreaEvent>(onEnterAreaEvent);
		EventManager.Instance.AddListener<EnterAreaEvent>(onEnterAreaEvent);
		
		EventManager.Instance.RemoveListener<NextLocationClicked>(onNextLocationClicked);
		EventManager.Instance.AddListener<NextLocationClicked>(onNextLocationClicked);
		
		EventManager.Instance.RemoveListener<NextLocationConfirm>(onNextLocationConfirm);
		EventManager.Instance.AddListener<NextLocationConfirm>(onNextLocationConfirm);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnTutorialRivalConvoyTap>(onOnTutorialRivalConvoyTap);
		EventManager.Instance.AddListener<TutorialEvents.OnTutorialRivalConvoyTap>(onOnTutorialRivalConvoyTap);
		
		EventManager.Instance.RemoveListener<TutorialEvents.StartCarFightFromScoutView>(onStartCarFightFromScoutView);
		EventManager.Instance.AddListener<TutorialEvents.StartCarFightFromScoutView>(onStartCarFightFromScoutView);
		
		EventManager.Instance.RemoveListener<PutCarOnFieldEvent>(onPutCarOnFieldEvent);
		EventManager.Instance.AddListener<PutCarOnFieldEvent>(onPutCarOnFieldEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnRepairButtonClick>(onOnRepairButtonClick);
		EventManager.Instance.AddListener<TutorialEvents.OnRepairButtonClick>(onOnRepairButtonClick);
		
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialGoToConvoyEvent>(onTutorialGoToConvoyEvent);
		EventManager.Instance.AddListener<TutorialEvents.TutorialGoToConvoyEvent>(onTutorialGoToConvoyEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnConvoySlotTap>(onConvoySlotTapEvent);
		EventManager.Instance.AddListener<TutorialEvents.OnConvoySlotTap>(onConvoySlotTapEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnConvoyPickerScrollElementTap>(onConvoyPickerScrollElementTapEvent);
		EventManager.Instance.AddListener<TutorialEvents.OnConvoyPickerScrollElementTap>(onConvoyPickerScrollElementTapEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnConvoyPickerScrollElementUseButtonTap>(onConvoyPickerScrollElementUseButtonTapEvent);
		EventManager.Instance.AddListener<TutorialEvents.OnConvoyPickerScrollElementUseButtonTap>(onConvoyPickerScrollElementUseButtonTapEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnVehicleInfoUpgardeButtonTap>(onVehicleInfoUpgardeButtonTapEvent);
		EventManager.Instance.AddListener<TutorialEvents.OnVehicleInfoUpgardeButtonTap>(onVehicleInfoUpgardeButtonTapEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnVehicleInfoUpgardeCompleteButtonTap>(onVehicleInfoUpgardeCompleteButtonTapEvent);
		EventManager.Instance.AddListener<TutorialEvents.OnVehicleInfoUpgardeCompleteButtonTap>(onVehicleInfoUpgardeCompleteButtonTapEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.OnGaragePickerScrollElementTap>(onGaragePickerScrollElementTapEvent);
		EventManager.Instance.AddListener<TutorialEvents.OnGaragePickerScrollElementTap>(onGaragePickerScrollElementTapEvent);
		
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialGoToVehiclesEvent>(onTutorialGoToVehiclesEventEvent);
		EventManager.Instance.AddListener<TutorialEvents.TutorialGoToVehiclesEvent>(onTutorialGoToVehiclesEventEvent);
	}
	
	private void tryStartTutorialChapter()
	{
		// Each flag stays 0 until its chapter is finished. The three branches are tested in order,
		// and each changes the step only when it is NONE, so a step already in progress is never
		// overwritten.
		int generalTutorialState = PlayerPrefs.GetInt( "STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 0 );
		int brokenTutorialState = PlayerPrefs.GetInt ("STATE_TUTORIAL_CHAPTER_BROKEN_VEHICLE_TUTOR", 0 );
		int upgradeTutorialState = PlayerPrefs.GetInt ("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 0 );
		int endTutorialState = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
		int areaId = UserDBHelper.getPlayerDataById(0).AreaId;
		
		// Upgrade-chapter entry: basics done, upgrade chapter not done, and the player's AreaId is
		// -1. This test comes first, so it is chosen even while the broken-vehicle flag is still
		// 0.
		if( generalTutorialState == 1 && endTutorialState == 0 && upgradeTutorialState == 0 && areaId == -1 )
		{
			if(m_tutorialPart == (int)TutorialSequence.NONE)
			{
				m_tutorialPart = (int)TutorialSequence.MAP_NEW_VEHICLE_POPUP;
				PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", m_tutorialPart);
			}
		}
		else if( generalTutorialState == 1 && endTutorialState == 0 && brokenTutorialState == 0 )
		{
			if(m_tutorialPart == (int)TutorialSequence.NONE)
			{			
				// A UnitStateHelper is attached only to query vehicle damage and is destroyed
				// afterwards. With no damaged vehicle the step stays NONE, and no chapter starts
				// yet.
				UnitStateHelper unitStateHelper = this.gameObject.AddComponent<UnitStateHelper>();	
				unitStateHelper.forceUpdateVehicleDamagedState();
				unitStateHelper.init();			
				if(unitStateHelper.isHaveDamagedVehicle())
				{
					m_tutorialPart = (int)TutorialSequence.SCOUT_POPUP_BROKEN_VEHICLE;
					PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", m_tutorialPart);
				}
				Destroy(unitStateHelper);	
			}
		}
		else if( generalTutorialState == 1 && brokenTutorialState == 1 && upgradeTutorialState == 1 && endTutorialState == 0)
		{
			// All three earlier chapters are done but the end flag is unset, so the tutorial jumps
			// to the final popup, step 37.
			if(m_tutorialPart == (int)TutorialSequence.NONE)
			{
				m_tutorialPart = (int)TutorialSequence.MAP_POPUP_FINISH;
				PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", m_tutorialPart);	
			}
		}
	}
	
	void OnDisable()
	{
		// Removes each of the 18 subscriptions made in OnEnable.
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialPartEnd>(onTutorialPartEnd);
		EventManager.Instance.RemoveListener<CapitalCitySelectedEvent>(onCapitalCitySelectedEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialGoToMapEvent>(onTutorialGoToMapEvent);
		EventManager.Instance.RemoveListener<NextLocationClicked>(onNextLocationClicked);
		EventManager.Instance.RemoveListener<NextLocationConfirm>(onNextLocationConfirm);
		EventManager.Instance.RemoveListener<EnterAreaEvent>(onEnterAreaEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnTutorialRivalConvoyTap>(onOnTutorialRivalConvoyTap);
		EventManager.Instance.RemoveListener<TutorialEvents.StartCarFightFromScoutView>(onStartCarFightFromScoutView);
		EventManager.Instance.RemoveListener<PutCarOnFieldEvent>(onPutCarOnFieldEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnRepairButtonClick>(onOnRepairButtonClick);
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialGoToConvoyEvent>(onTutorialGoToConvoyEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnConvoySlotTap>(onConvoySlotTapEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnConvoyPickerScrollElementTap>(onConvoyPickerScrollElementTapEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnConvoyPickerScrollElementUseButtonTap>(onConvoyPickerScrollElementUseButtonTapEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnVehicleInfoUpgardeButtonTap>(onVehicleInfoUpgardeButtonTapEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnVehicleInfoUpgardeCompleteButtonTap>(onVehicleInfoUpgardeCompleteButtonTapEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.OnGaragePickerScrollElementTap>(onGaragePickerScrollElementTapEvent);
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialGoToVehiclesEvent>(onTutorialGoToVehiclesEventEvent);
	}
	
	/// <summary>
	/// Runs after OnEnable, so m_tutorialPart is already loaded and possibly rewritten by
	/// tryStartTutorialChapter. The first TutorialPartStart is raised only while the end chapter is
	/// unfinished, and it may carry NONE.
	/// </summary>
	void Start () 
	{
		int endTutorialState = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
		if(endTutorialState == 0)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartStart((TutorialSequence)m_tutorialPart));	
		}
	}
	
	protected void onTutorialPartEnd(TutorialEvents.TutorialPartEnd e)
	{
		// Analytics stage by step range: below 18 gives 1, 18–21 gives 2, 22–36 gives 3, and 37 or
		// NONE gives 4 (for example, step 20 gives stage 2). This logging runs for every
		// TutorialPartEnd, whether or not it matches, and reports the current step rather than
		// e.partNumber.
		int stage = 0;
		if(m_tutorialPart < (int)TutorialSequence.SCOUT_POPUP_BROKEN_VEHICLE)
		{
			stage = 1;
		}
		else if(m_tutorialPart < (int)TutorialSequence.MAP_NEW_VEHICLE_POPUP)
		{
			stage = 2;
		}
		else if(m_tutorialPart < (int)TutorialSequence.MAP_POPUP_FINISH)
		{
			stage = 3;
		}
		else
		{
			stage = 4;
		}
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("stage", stage);
		parameters.Add("step", m_tutorialPart);
		parameters.Add("step_str", ((TutorialSequence)m_tutorialPart).ToString());
		GameAnalyticsController.logEvent(Analytics.GeneralType.PROGRESSION, Analytics.PartType.TUTORIAL, Analytics.EventType.END, parameters);
		
		// Only an end event for the current step moves the tutorial on; any other end event is
		// ignored past the logging above.
		if((int)e.partNumber == m_tutorialPart)
		{
			int generalTutorialState = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 0);
			int brokenTutorialState = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_BROKEN_VEHICLE_TUTOR", 0);
			int upgradeTutorialState = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 0);
			int endTutorialState = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
			// Finishing CARFIGHT_SURVIVE (17) closes the basic chapter and drops to NONE, so the
			// next chapter is chosen further down.
			if(generalTutorialState == 0 && m_tutorialPart == (int)TutorialSequence.CARFIGHT_SURVIVE)
			{
				generalTutorialState = 1;
				PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 1);
				m_tutorialPart = (int)TutorialSequence.NONE;
			}
			else if(generalTutorialState == 1 )
			{
				// Finishing CONVOY_ARROW_REPAIR_BUTTON (20) sets the broken-vehicle flag but keeps
				// the step. The step therefore still increments to CONVOY_ARROW_MAP (21), which is
				// turned into NONE below.
				if(brokenTutorialState == 0 && m_tutorialPart == (int)TutorialSequence.CONVOY_ARROW_REPAIR_BUTTON)
				{
					brokenTutorialState = 1;
					PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_BROKEN_VEHICLE_TUTOR", 1);
				}
				else if(upgradeTutorialState == 0 && m_tutorialPart == (int)TutorialSequence.VEHICLE_ARROW_MAP)
				{
					upgradeTutorialState = 1;
					PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_ASSIGN_UPGRADE_TUTOR", 1);
					m_tutorialPart = (int)TutorialSequence.NONE;
				}
			
				// Checked separately from the branches above. Finishing MAP_POPUP_FINISH (37) sets
				// the end flag, after which isTutorialActive returns false and Start raises
				// nothing.
				if(endTutorialState == 0 && m_tutorialPart == (int)TutorialSequence.MAP_POPUP_FINISH)
				{
					endTutorialState = 1;
					PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 1);
					m_tutorialPart = (int)TutorialSequence.NONE;
					
				}
			}
			
			// CONVOY_ARROW_MAP ends the broken-vehicle chapter without setting a flag of its own,
			// because that flag was already set at step 20.
			if(m_tutorialPart == (int)TutorialSequence.CONVOY_ARROW_MAP)
			{
				m_tutorialPart = (int)TutorialSequence.NONE;
			}
			
			// Within a chapter, the next step is simply the next enum value. At NONE the next
			// chapter's entry is chosen. For example, after step 17 the step becomes 22 if AreaId
			// is -1, otherwise 18 if a vehicle is damaged, otherwise it stays NONE.
			if( m_tutorialPart != (int)TutorialSequence.NONE)
			{
				m_tutorialPart++;
			}
			else
			{
				tryStartTutorialChapter();
			}
			// The new step, NONE included, is saved and then broadcast, so the controller
			// registered for that step can show itself.
			PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", m_tutorialPart);
			
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartStart((TutorialSequence)m_tutorialPart));
		}
	}

	/// <summary>
	/// The handlers below turn game and UI events into step completion. Each raises TutorialPartEnd
	/// for a step only while that step is current, and onTutorialPartEnd does the advancing.
	/// </summary>
	private void onCapitalCitySelectedEvent(CapitalCitySelectedEvent e)
	{	
		// A locationId of -1 does not complete the city-arrow step, but the next-area step
		// completes on any selection.
		if(e.locationId != -1 && m_tutorialPart == (int)TutorialSequence.AREAS_MAP_ARROW_CITY)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.AREAS_MAP_ARROW_CITY));
		}

		if(m_tutorialPart == (int)TutorialSequence.MAP_ARROW_NEXT_AREA)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.MAP_ARROW_NEXT_AREA));
		}
	}
	
	/// <summary>
	/// Entering an area completes either the area-map button step (5) or the next-area accept step
	/// (30).
	/// </summary>
	private void onEnterAreaEvent(EnterAreaEvent e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.AREAS_MAP_ARROW_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.AREAS_MAP_ARROW_BUTTON));
		}

		if(m_tutorialPart == (int)TutorialSequence.MAP_ARROW_NEXT_AREA_ACCEPT)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.MAP_ARROW_NEXT_AREA_ACCEPT));
		}
	}
	
	/// <summary>
	/// Returning to the map completes any of three steps (21, 27 or 36), whichever is current.
	/// </summary>
	private void onTutorialGoToMapEvent(TutorialEvents.TutorialGoToMapEvent e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.CONVOY_ARROW_MAP)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CONVOY_ARROW_MAP));
		}
		
		if(m_tutorialPart == (int)TutorialSequence.CONVOY_NEW_VEHICLE_ARROW_MAP)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CONVOY_NEW_VEHICLE_ARROW_MAP));
		}

		if(m_tutorialPart == (int)TutorialSequence.VEHICLE_ARROW_MAP)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.VEHICLE_ARROW_MAP));
		}
	}
	
	/// <summary>
	/// Opening the convoy completes either the broken-vehicle path step (19) or the new-vehicle
	/// path step (23).
	/// </summary>
	private void onTutorialGoToConvoyEvent(TutorialEvents.TutorialGoToConvoyEvent e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.SCOUT_ARROW_CONVOY)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.SCOUT_ARROW_CONVOY));
		}
		
		if(m_tutorialPart == (int)TutorialSequence.MAP_NEW_VEHICLE_CONVOY_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.MAP_NEW_VEHICLE_CONVOY_BUTTON));
		}
	}
	
	/// <summary>
	/// Tapping a location and then confirming it complete steps 7 and 8 in turn.
	/// </summary>
	private void onNextLocationClicked(NextLocationClicked e)
	{
		if(m_tutorialPart == (int)TutorialSequence.MAP_ARROW_POINT)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.MAP_ARROW_POINT));
		}
	}
	
	private void onNextLocationConfirm(NextLocationConfirm e)
	{
		if(m_tutorialPart == (int)TutorialSequence.MAP_ARROW_POINT_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.MAP_ARROW_POINT_BUTTON));
		}
	}
	
	/// <summary>
	/// The two scout steps (10 and 11) complete on tapping the rival and on starting the fight.
	/// </summary>
	private void onOnTutorialRivalConvoyTap(TutorialEvents.OnTutorialRivalConvoyTap e)
	{
		if(m_tutorialPart == (int)TutorialSequence.SCOUT_ARROW_RIVAL)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.SCOUT_ARROW_RIVAL));
		}
	}
	
	private void onStartCarFightFromScoutView(TutorialEvents.StartCarFightFromScoutView e)
	{				
		if(m_tutorialPart == (int)TutorialSequence.SCOUT_ARROW_RIVALBUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.SCOUT_ARROW_RIVALBUTTON));
		}
	}
	
	/// <summary>
	/// Placing the first car skips CARFIGHT_TIME_LIMIT (15). The step jumps from 14 to 16 first, so
	/// the end raised for 14 no longer matches the current step and only closes step 14's
	/// controllers. The end raised for 16 then moves the tutorial to CARFIGHT_SURVIVE (17).
	/// </summary>
	private void onPutCarOnFieldEvent(PutCarOnFieldEvent e)
	{
		if(m_tutorialPart == (int)TutorialSequence.CARFIGHT_DRAG_AND_DROP)
		{
			m_tutorialPart += 2;
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CARFIGHT_DRAG_AND_DROP));
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CARFIGHT_DRAG_AND_DROP2));
		}
		else if(m_tutorialPart == (int)TutorialSequence.CARFIGHT_DRAG_AND_DROP2)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CARFIGHT_DRAG_AND_DROP2));
		}
	}
	
	private void onOnRepairButtonClick(TutorialEvents.OnRepairButtonClick e)
	{
		if(m_tutorialPart == (int)TutorialSequence.CONVOY_ARROW_REPAIR_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CONVOY_ARROW_REPAIR_BUTTON));
		}
	}
	
	/// <summary>
	/// The three convoy-picker steps (24–26) each complete on their own tap event, in order.
	/// </summary>
	private void onConvoySlotTapEvent(TutorialEvents.OnConvoySlotTap e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.CONVOY_ARROW_EMPTY_SLOT)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CONVOY_ARROW_EMPTY_SLOT));
		}
	}
	
	private void onConvoyPickerScrollElementTapEvent(TutorialEvents.OnConvoyPickerScrollElementTap e)
	{
		if(m_tutorialPart == (int)TutorialSequence.CONVOY_PICKER_ARROW_VEHICLE)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CONVOY_PICKER_ARROW_VEHICLE));
		}
	}

	private void onConvoyPickerScrollElementUseButtonTapEvent(TutorialEvents.OnConvoyPickerScrollElementUseButtonTap e)
	{
		if(m_tutorialPart == (int)TutorialSequence.CONVOY_PICKER_VEHICLE_BUTTON_USE)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.CONVOY_PICKER_VEHICLE_BUTTON_USE));
		}
	}

	/// <summary>
	/// The two vehicle-info steps (34 and 35) complete on the upgrade tap and the complete-upgrade
	/// tap.
	/// </summary>
	private void onVehicleInfoUpgardeButtonTapEvent(TutorialEvents.OnVehicleInfoUpgardeButtonTap e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.VEHICLE_INFO_POPUP_ARROW_UPGRADE_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.VEHICLE_INFO_POPUP_ARROW_UPGRADE_BUTTON));
		}
	}

	private void onVehicleInfoUpgardeCompleteButtonTapEvent(TutorialEvents.OnVehicleInfoUpgardeCompleteButtonTap e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.VEHICLE_INFO_POPUP_ARROW_COMPLETE_UPGRADE_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.VEHICLE_INFO_POPUP_ARROW_COMPLETE_UPGRADE_BUTTON));
		}
	}

	private void onGaragePickerScrollElementTapEvent(TutorialEvents.OnGaragePickerScrollElementTap e)
	{		
		if(m_tutorialPart == (int)TutorialSequence.VEHICLE_ARROW_SCROLL_ELEMENT)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.VEHICLE_ARROW_SCROLL_ELEMENT));
		}
	}

	private void onTutorialGoToVehiclesEventEvent(TutorialEvents.TutorialGoToVehiclesEvent e)
	{
		if (m_tutorialPart == (int)TutorialSequence.MAP_ARROW_VEHICLE_BUTTON)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(TutorialSequence.MAP_ARROW_VEHICLE_BUTTON));
		}
	}
	
    /// <summary>
    /// Empty; this manager works only through events and lifecycle calls.
    /// </summary>
    void Update() 
	{
	}
}
