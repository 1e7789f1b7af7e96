/*
 * Builds game objects for vehicles and crew members from their data records. It looks prefabs up
 * in a PrefabsHolder asset loaded from Resources, instantiates them, and copies record fields plus
 * level-scaled values from UnitParametersCalculator onto their components. A vehicle gets its
 * body, an optional behaviour-tree agent, health, team and a gun made by createGun. A crew member
 * gets gun or welder settings read from its JSON configuration. The FromDB variants fetch the
 * record by user and id through GarageDBHelper and then delegate.
 */
using UnityEngine;
using System;
using Brainiac;

public class UnitCreator: MonoBehaviour
{

	#region Public fields

	#endregion

	#region Events

	#endregion

	#region Protected fields

	/// <summary>
	/// Cached prefab registry, filled in Awake or on first use of the property below.
	/// </summary>
	protected PrefabsHolder m_prefabsHolder;

	#endregion

	#region Private fields

	#endregion

	#region Private properties

	/// <summary>
	/// Loads the holder on first access if Awake has not set it yet, so calls made before Awake
	/// still find prefabs.
	/// </summary>
	private PrefabsHolder prefabsHolder
	{
		get 
		{
			if (m_prefabsHolder == null) 
			{
				// With `as`, an asset of another type gives null; the field stays null and the
				// next access tries again.
				m_prefabsHolder = Resources.Load ("PrefabsHolder") as PrefabsHolder;
			}
			return m_prefabsHolder;
		}
	}

	#endregion

	#region Public properties

	#endregion

	#region Public methods

	#endregion

	#region Protected methods

	private void Awake ()
	{
		if (m_prefabsHolder == null) 
		{
			m_prefabsHolder = Resources.Load ("PrefabsHolder") as PrefabsHolder;
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Returns null when the gun type has no prefab. Otherwise the prefab must carry a
	/// GunBehaviour, which is used without a null check.
	/// </summary>
	public GameObject createGun (VehicleUnion vehicleData)
	{
		UnitParametersCalculator calculator = new UnitParametersCalculator (vehicleData);

		Gun gun = prefabsHolder.getGun (vehicleData.GunTypeId);
		if (gun.getGunPrefab () == null) 
		{
			// createVehicleUnit treats null as "no gun" and skips installing one.
			return null;
		} // if gun is null

		GameObject instanceGo = GameObject.Instantiate (gun.getGunPrefab ());
		GunBehaviour behaviour = instanceGo.GetComponent<GunBehaviour> ();

		behaviour.shootingSetting = vehicleData.ShootingSettings;
		// Replaces the base damage with the level-scaled one: at level 3 it is base damage plus
		// the first two DMG increments, rounded.
		behaviour.shootingSetting.Damage = (int)calculator.getDMGForLevel (vehicleData.Level);
		behaviour.firePeriod = vehicleData.FirePeriod;

		return instanceGo;
	}

	public GameObject createVehicleUnit (VehicleUnion vehicleData, TeamType teamType)
	{
		Body body = prefabsHolder.getUnit (vehicleData.BasicBodyId);

		UnitParametersCalculator calculator = new UnitParametersCalculator (vehicleData);

		// Logs the level-scaled stats the unit is built with.
		Debug.Log (String.Format ("New vehicle\n Player: {0} Name: {1} Level: {2} BumpDMG: {3} HP: {4} DMG: {5}",
			vehicleData.UserId,
			vehicleData.Name,
			vehicleData.Level,
			calculator.getBumpDamageForLevel (vehicleData.Level),
			calculator.getHealthForLevel (vehicleData.Level),
			calculator.getDMGForLevel (vehicleData.Level)
		));

		// The body prefab must carry VehicleBehavior, HealthController, TeamMarker and
		// GunController, because each is used without a null check.
		GameObject unitObject = GameObject.Instantiate (body.getUnitPrefab ());

		VehicleBehavior vehicleBehavior = unitObject.GetComponent<VehicleBehavior> ();

		vehicleBehavior.vehicleId = vehicleData.Id;
		vehicleBehavior.unitType = vehicleData.BasicVehicleId;
		vehicleBehavior.bumpCooldown = vehicleData.BumpCooldown;
		vehicleBehavior.bumpDamage = calculator.getBumpDamageForLevel (vehicleData.Level);
		vehicleBehavior.maxSpeed = vehicleData.BoostSpeed;
		vehicleBehavior.speed = vehicleData.Speed;
		vehicleBehavior.specialData = vehicleData.SpecialData; 
		vehicleBehavior.vehicleLevel = vehicleData.Level;

		unitObject.AddComponent <BHTVehicleObserver> ();

		// "NoneBHT" means no AI. Any other value is loaded from Resources as a BTAsset, and the
		// context component is added before the agent that runs the tree.
		if (vehicleData.AIBHTName != "NoneBHT") 
		{
			unitObject.AddComponent <BHTBasicContext> ();

			Brainiac.BTAsset tree = Resources.Load<Brainiac.BTAsset> (vehicleData.AIBHTName);
			Brainiac.AIAgent agent = unitObject.AddComponent <Brainiac.AIAgent> ();
			agent.setBehaviourTree (tree);
		} // if Agent has BHT

		HealthController healthController = unitObject.GetComponent<HealthController> ();

		var health = calculator.getHealthForLevel (vehicleData.Level);

		// Setting both values makes the unit start at full health.
		healthController.maxHealth = health;
		healthController.health = health;

		unitObject.GetComponent<TeamMarker> ().teamType = teamType;

		// The gun is a separate object, handed to the body's GunController with the same
		// calculator and level.
		GameObject gunObject = createGun (vehicleData);
		if (gunObject != null) 
		{
			unitObject.GetComponent<GunController> ().installGun (gunObject.GetComponent<GunBehaviour> (), calculator, vehicleData.Level);
		} // if gunObject is not null

		return unitObject;
	}

	public GameObject createUnitFromDB(int userId, int vehicleId, TeamType teamType)
	{
		VehicleUnion vehicleData = GarageDBHelper.getVehicleData (userId, vehicleId);
		GameObject unitObject = createVehicleUnit (vehicleData, teamType);

		return unitObject;
	}

	public void setupGun(CrewUnion crewData, GunBehaviour crewGunBehaviour)
	{
		crewGunBehaviour.shootingSetting = crewData.ShootingSettings;
		// A missing "FirePeriod" key gives one second between shots.
		crewGunBehaviour.firePeriod = JsonUtils.GetFloat (crewData.Configuration, "FirePeriod", 1f);
	}

	public void setupWelder(CrewUnion crewData, WelderBehaviour crewGunBehaviour)
	{
		// Missing keys give zero repair amount and zero rate.
		crewGunBehaviour.repairHpValue = JsonUtils.GetInt (crewData.Configuration, "RepairHPValue", 0);
		crewGunBehaviour.repairRate = JsonUtils.GetFloat (crewData.Configuration, "RepairRate", 0f);
	}

	/// <summary>
	/// The crew prefab may carry a GunBehaviour, a WelderBehaviour, both or neither, and each one
	/// present is configured.
	/// </summary>
	public GameObject createCrewUnit(CrewUnion crewData)
	{
		CrewPrefabType prefabType = prefabsHolder.getCrew (crewData.CrewTypeDataId);

		GameObject instance = GameObject.Instantiate (prefabType.getPrefab ());

		GunBehaviour crewGunBehaviour = instance.GetComponent<GunBehaviour> ();
		if (crewGunBehaviour != null) 
		{
			setupGun (crewData, crewGunBehaviour);

			UnitParametersCalculator calculator = new UnitParametersCalculator (crewData);
			// The gun keeps the calculator for its own level-based stat queries.
			crewGunBehaviour.unitParamCalculator = calculator;
		} // if it is GunBehaviour

		WelderBehaviour crewWelderBehaviour = instance.GetComponent<WelderBehaviour> ();
		if (crewWelderBehaviour != null) 
		{
			setupWelder (crewData, crewWelderBehaviour);
		} // if it is WelderBehaviour

		return instance;
	}

	public GameObject createCrewFromDB(int userId, int crewId)
	{
		CrewUnion crewData = GarageDBHelper.getCrewData (userId, crewId);
		GameObject crewObject = createCrewUnit (crewData);

		return crewObject;
	}

	#endregion
}
