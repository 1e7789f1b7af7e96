/*
 * Maps GameScenes values to Unity scene names and switches scenes, either from an instance
 * (onClick with the serialized scene) or statically. Before a load, it raises tutorial navigation
 * events. For RIVAL_SCOUT it may also redirect to the tutorial scene, based on tutorial state in
 * PlayerPrefs. It then switches music and loads, unless the target is already the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class LoadScene : MonoBehaviour 
{
	/// <summary>
	/// Filled by the static constructor with an entry for every enum value. getSceneName throws for
	/// any key not added.
	/// </summary>
	static private Dictionary<GameScenes , string > m_scenesPath;
	static private float m_fadeDelay = 0.0f;

	/// <summary>
	/// Ids of the playing music tracks, used to stop one track when the other starts.
	/// </summary>
	static private int m_metaMusicId = 100;
	static private int m_carfightMusicId = 101;

	public enum GameScenes
	{
		INIT = 0,
		MAP,
		CONVOY,
		RIDERS,
		CAR_FIGHT,
		LEVEL_PICKER,
		CREW,
		STORE,
		PARTS,
		RIVAL_SCOUT,
		RIVAL_SCOUT_TUTORIAL,
		AREAS_MAP,
		GATCHA,
	}

	static LoadScene()
	{
		m_scenesPath = new Dictionary<GameScenes, string>();
		m_scenesPath.Add(GameScenes.INIT , "Init");
		m_scenesPath.Add(GameScenes.MAP , "Map");
		m_scenesPath.Add(GameScenes.CONVOY , "Convoy");
		m_scenesPath.Add(GameScenes.RIDERS , "Garage");
		m_scenesPath.Add(GameScenes.CAR_FIGHT , "CarFight");
		m_scenesPath.Add(GameScenes.LEVEL_PICKER , "ChallengeMenu");
		m_scenesPath.Add(GameScenes.CREW , "Crew");
		m_scenesPath.Add(GameScenes.STORE , "Store");
		m_scenesPath.Add(GameScenes.PARTS , "Parts");
		m_scenesPath.Add(GameScenes.RIVAL_SCOUT , "RivalScout");
		m_scenesPath.Add(GameScenes.RIVAL_SCOUT_TUTORIAL , "RivalScoutTutorial");
		m_scenesPath.Add(GameScenes.AREAS_MAP , "AreasMap");
		m_scenesPath.Add(GameScenes.GATCHA , "Gatcha");
	}


	static public string getSceneName(GameScenes sceneId) { return m_scenesPath[sceneId] ; }

	[SerializeField]
	private GameScenes m_loadScene;
	public GameScenes scene { get { return m_loadScene; } set { m_loadScene = value; } }

	public void loadScene(LoadScene.GameScenes targetNextScene)
	{
		LoadScene.loadSceneStatic(targetNextScene);
	}

	public void loadSceneAsync(LoadScene.GameScenes targetNextScene)
	{
		LoadScene.loadSceneStatic(targetNextScene, true);
	}
	

	static public void loadSceneStatic(GameScenes targetNextScene, bool loadAsync = false)
	{
		// The scene actually loaded may be redirected below, but setCurrenScene still receives the
		// original target.
		GameScenes loadScene = targetNextScene;

		if (targetNextScene == GameScenes.MAP)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialGoToMapEvent());
		}
		else if (targetNextScene == GameScenes.CONVOY)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialGoToConvoyEvent());
		}
		else if (targetNextScene == GameScenes.RIVAL_SCOUT)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialGoToMapEvent());

			int tutorialPart = PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 1);
			int generalTimeBlock = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 0);
			int chapterBrokenVehicleBlocked = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_BROKEN_VEHICLE_TUTOR", 0);
			int chapterEndBlocked = PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
			// Trace: general block 1, the other two flags 0, part 18 → part becomes 38. If a
			// damaged vehicle is found, part returns to 18 and the tutorial scene loads; otherwise
			// RIVAL_SCOUT loads with part 38. Outside that state, only part 9 redirects.
			if (generalTimeBlock == 1 && chapterEndBlocked == 0 && chapterBrokenVehicleBlocked == 0)
			{
				if ((tutorialPart == 38) 
				    || (tutorialPart == 18))
				{
					tutorialPart = 38;
					GameSettings.isMustUpdateUnitsRepaireState = false;
					PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", tutorialPart);
					UnitStateHelper state = new UnitStateHelper();
					state.forceUpdateVehicleDamagedState();
					state.init();
					if (state.isHaveDamagedVehicle())
					{
						tutorialPart = 18;
						PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", tutorialPart);
						loadScene = GameScenes.RIVAL_SCOUT_TUTORIAL;
					}
				}
			}
			else
			{
				if (tutorialPart == 9)
				{
					loadScene = GameScenes.RIVAL_SCOUT_TUTORIAL;
				}
			}
		}
		else if (targetNextScene == GameScenes.RIDERS)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialGoToVehiclesEvent());
		}
		else if (targetNextScene == GameScenes.AREAS_MAP)
		{
			EventManager.Instance.Raise(new TutorialEvents.TutorialGoToMapEvent());
		}

		// Requesting the scene already active does nothing: no music change, no load, no scene
		// record.
		if ( SceneManager.GetActiveScene().name != getSceneName(loadScene) && getSceneName(loadScene) != string.Empty )
		{
			playMusic(loadScene);
			if (loadAsync)
			{
				SceneManager.LoadSceneAsync(m_scenesPath[loadScene]);
			}
			else
			{
				SceneManager.LoadScene(m_scenesPath[loadScene]);
			}

			LoadCurrenMapScene.setCurrenScene(targetNextScene);
			// SceneManager.LoadScene completes on the next frame, so this records the scene being
			// left.
			GameAnalyticsController.rememberLastGameScene(SceneManager.GetActiveScene().name);
		}
	}

	static private void playMusic(GameScenes gameScene)
	{
		// Only CAR_FIGHT gets fight music; every other scene, INIT included, gets exploration
		// music.
		switch(gameScene)
		{
		case GameScenes.CAR_FIGHT:
			{
				EventManager.Instance.Raise(new SoundEvents.Stop(m_metaMusicId));

				EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.CARFIGHT_MUSIC_01, m_carfightMusicId,
				                                                 1.0f, SoundEvents.Play.PlayType.LOOP, SoundEvents.Group.MUSIC));
				break;
			}
		default:
		{
			EventManager.Instance.Raise(new SoundEvents.Stop(m_carfightMusicId));

			EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.EXPLORATION_MUSIC_01, m_metaMusicId,
			                                                 1.0f, SoundEvents.Play.PlayType.LOOP, SoundEvents.Group.MUSIC));
			break;
		}
		}
	}

	public void onClick()
	{
		loadScene(m_loadScene);
	}
}
