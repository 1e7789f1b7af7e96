/*
 * Moves a launched vehicle up its local y axis each frame, first at a boost speed and then at
 * cruising speed once it passes a target height, and deals timed contact damage to touching
 * enemies. launch sets the target height and starts the boost; Update moves the vehicle, applies
 * bump damage and switches to cruising through startSlowDown. Bump and fire-zone signals come from
 * a VehicleCollisionListener, and a VehicleCollisionResolver can override the speed while a
 * vehicle ahead blocks the way. Leaving the fire zone returns the unit to the hand: it restores
 * some health, raises events and deactivates the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raised by onOutFireZone just before the vehicle is deactivated, carrying that vehicle's unitId.
/// </summary>
public class VehicleMovedBackToHandEvent : GameEvent
{
  public int unitId;

  public VehicleMovedBackToHandEvent(int unitId)
  {
    this.unitId = unitId;
  }
}

[RequireComponent(typeof (HealthController))]
public class VehicleBehavior : MonoBehaviour
{
  [SerializeField]
  private int m_unitType;
  [SerializeField]
  private float m_speed = 1f;
  [SerializeField]
  private float m_maxSpeed = 2f;
  [SerializeField]
  private int m_bumpDamage = 10;
  [SerializeField]
  private float m_bumpCooldown = 2f;
  [SerializeField]
  private string m_specialData = string.Empty;
  /// <summary>
  /// World y at which boosting ends; launch sets it from the destination point.
  /// </summary>
  private float m_slowDownPointY;
  /// <summary>
  /// True means cruising at m_speed; it starts true so a vehicle that was never launched does not
  /// boost, and launch sets it false.
  /// </summary>
  private bool m_slowDownFlag = true;
  private GunController m_gunController;
  [SerializeField]
  private VehicleCollisionListener m_vehicleCollisionListener;
  private EffectManager m_effectManager;
  private SpeedEffectReceiver m_speedEffectReceiver;
  private CarFightConfig m_carFightConfig;
  private TeamMarker m_teamMarker;
  private VehicleCollisionResolver m_vehicleCollisionResolver;
  private HealthController m_healthController;
  private CarFightModel m_carFightModel;
  /// <summary>
  /// Health of enemy vehicles touching this one, added by onBumpStart and removed by onBumpEnd or
  /// cleared by OnDisable.
  /// </summary>
  private List<HealthController> m_bumpedEnemies = new List<HealthController>();
  /// <summary>
  /// Seconds left before the next bump damage; it keeps falling below zero while nothing is
  /// touched, so the next touch deals damage at once.
  /// </summary>
  private float m_bumpCounter;

  public int unitType
  {
    get
    {
      return this.m_unitType;
    }
    set
    {
      this.m_unitType = value;
    }
  }

  public int vehicleLevel { get; set; }

  public int vehicleId { get; set; }

  public int unitId { get; set; }

  public float speed
  {
    get
    {
      return this.m_speed;
    }
    set
    {
      this.m_speed = value;
    }
  }

  public float maxSpeed
  {
    get
    {
      return this.m_maxSpeed;
    }
    set
    {
      this.m_maxSpeed = value;
    }
  }

  public float slowDownPointY
  {
    get
    {
      return this.m_slowDownPointY;
    }
    set
    {
      this.m_slowDownPointY = value;
    }
  }

  public int bumpDamage
  {
    get
    {
      return this.m_bumpDamage;
    }
    set
    {
      this.m_bumpDamage = value;
    }
  }

  public float bumpCooldown
  {
    get
    {
      return this.m_bumpCooldown;
    }
    set
    {
      this.m_bumpCooldown = value;
    }
  }

  public string specialData
  {
    get
    {
      return this.m_specialData;
    }
    set
    {
      this.m_specialData = value;
    }
  }

  public bool isSlowDown
  {
    get
    {
      return this.m_slowDownFlag;
    }
  }

  public GunController gunController
  {
    get
    {
      return this.m_gunController;
    }
    set
    {
      this.m_gunController = value;
    }
  }

  public VehicleCollisionListener vehicleCollisionListener
  {
    get
    {
      return this.m_vehicleCollisionListener;
    }
    set
    {
      this.m_vehicleCollisionListener = value;
    }
  }

  public event VehicleBehavior.SlowDown slowDown;

  public event VehicleBehavior.BoostStartEvent boostStartEvent;

  private void Awake()
  {
    this.m_carFightModel = UnityEngine.Object.FindObjectOfType<CarFightModel>();
    this.m_carFightConfig = Resources.Load("CarFightConfig") as CarFightConfig;
    this.m_healthController = this.GetComponent<HealthController>();
    this.m_gunController = this.GetComponent<GunController>();
    this.m_speedEffectReceiver = this.GetComponentInChildren<SpeedEffectReceiver>();
    this.m_effectManager = this.GetComponent<EffectManager>();
    this.m_teamMarker = this.GetComponent<TeamMarker>();
    this.m_vehicleCollisionResolver = this.GetComponent<VehicleCollisionResolver>();
  }

  /// <summary>
  /// Returns units per second: 0 unless the game is in progress; while blocked by a vehicle ahead,
  /// that vehicle's own speed, so a column moves at its leader's pace; otherwise m_speed when
  /// cruising or on the defense team and m_maxSpeed while boosting, times the speed-effect factor.
  /// With speed 1, maxSpeed 2 and factor 1.5, a boosting attacker gets 3.
  /// </summary>
  public float getCurrentSpeed()
  {
    if (this.m_carFightModel.gameStatus != CarFightModel.GameStatus.IN_PROGRESS)
      return 0.0f;
    if ((UnityEngine.Object) this.m_vehicleCollisionResolver && this.m_vehicleCollisionResolver.isInCollision())
      return this.m_vehicleCollisionResolver.calcSpeedOverride();
    float a = this.m_slowDownFlag || this.m_teamMarker.teamType == TeamType.DEFENSE ? this.m_speed : this.m_maxSpeed;
    return a * this.m_speedEffectReceiver.getSpeedFactor();
  }

  /// <summary>
  /// The flag guard makes this act once per launch, so the slowDown event and enableGun do not
  /// repeat every frame after the target height.
  /// </summary>
  private void startSlowDown()
  {
    if (this.m_slowDownFlag)
      return;
    if (this.slowDown != null)
      this.slowDown();
    this.m_gunController.enableGun();
    this.m_slowDownFlag = true;
  }

  /// <summary>
  /// Starts a run from launchPoint that boosts until the world y of destinationPoint, with the gun
  /// on during the boost only if the config allows it.
  /// </summary>
  public void launch(Vector3 destinationPoint, Vector3 launchPoint)
  {
    this.slowDownPointY = destinationPoint.y;
    this.m_slowDownFlag = false;
    this.transform.position = launchPoint;
    if (this.m_carFightConfig.shootWhileBoosting)
      this.m_gunController.enableGun();
    else
      this.m_gunController.disableGun();
    this.m_gunController.resetCounter();
    // Raised with no null check: the BHTVehicleObserver that UnitCreator adds is subscribed.
    this.boostStartEvent();
  }

  private void Update()
  {
    // Speed times frame time gives the step, e.g. 3 units/s over 0.02 s adds 0.06 to local y.
    float num = this.getCurrentSpeed();
    Vector3 vector3 = new Vector3(0.0f, num * Time.deltaTime, 0.0f);
    this.transform.localPosition = this.transform.localPosition + vector3;
    this.bumpEnemies();
    // The vehicle boosts until its world y reaches m_slowDownPointY; after that startSlowDown is
    // called every frame but acts only once.
    if ((double) this.transform.position.y < (double) this.m_slowDownPointY)
      return;
    this.startSlowDown();
  }

  private void onOutFireZone()
  {
    // A vehicle with maxSpeed 0 ignores leaving the fire zone.
    if ((double) this.m_maxSpeed == 0.0)
      return;
    this.m_gunController.disableGun();
    if ((UnityEngine.Object) this.m_effectManager != (UnityEngine.Object) null)
      this.m_effectManager.resetEffects();
    EventManager.Instance.Raise((GameEvent) new VehicleMovedBackToHandEvent(this.unitId));
    if (this.m_healthController.health > 0)
    {
      // Adds a fraction of max health, rounded down: maxHealth 150 with a factor of 0.1 gives 15.
      int num = Mathf.FloorToInt((float) this.m_healthController.maxHealth * ConfigDBHelper.CarFight_SurvivorRestoreHP);
      this.m_healthController.health = this.m_healthController.health + num;
      EventManager.Instance.Raise((GameEvent) new VehicleHPRestoreEvent(this.unitId, num));
    }
    // Deactivating runs OnDisable, which unsubscribes from the listener and clears
    // m_bumpedEnemies; the object is then parked at y 1000.
    this.gameObject.SetActive(false);
    this.gameObject.transform.position = new Vector3(0.0f, 1000f);
  }

  private void onBumpStart(VehicleBehavior other)
  {
    // Any bump, by a teammate or an enemy, ends the boost, but only vehicles of another team are
    // recorded for damage.
    this.startSlowDown();
    if (other.m_teamMarker.teamType != this.m_teamMarker.teamType)
      this.m_bumpedEnemies.Add(other.m_healthController);
  }

  private void onBumpEnd(VehicleBehavior other)
  {
    this.m_bumpedEnemies.Remove(other.m_healthController);
  }

  /// <summary>
  /// Takes bumpDamage from every touching enemy at the first touch, then every bumpCooldown while
  /// they touch.
  /// </summary>
  private void bumpEnemies()
  {
    this.m_bumpCounter -= Time.deltaTime;
    if ((double) this.m_bumpCounter > 0.0 || this.m_bumpedEnemies.Count == 0)
      return;
    // With cooldown 2 and damage 10, an enemy touching for 5 s is hit at 0, 2 and 4 s, 30 in
    // total.
    this.m_bumpCounter = this.m_bumpCooldown;
    // Loops over a copy so the list can change while damage is applied without breaking the loop.
    foreach (HealthController enemy in this.m_bumpedEnemies.ToArray())
      enemy.takeDamage(this.m_bumpDamage);
  }

  /// <summary>
  /// Removing each handler before adding it keeps one subscription per handler however often the
  /// object is enabled.
  /// </summary>
  private void OnEnable()
  {
    this.m_vehicleCollisionListener.bumpStartEvent -= new VehicleCollisionListener.BumpStartEvent(this.onBumpStart);
    this.m_vehicleCollisionListener.bumpStartEvent += new VehicleCollisionListener.BumpStartEvent(this.onBumpStart);
    this.m_vehicleCollisionListener.bumpEndEvent -= new VehicleCollisionListener.BumpEndEvent(this.onBumpEnd);
    this.m_vehicleCollisionListener.bumpEndEvent += new VehicleCollisionListener.BumpEndEvent(this.onBumpEnd);
    this.m_vehicleCollisionListener.outFireZoneEvent -= new VehicleCollisionListener.OutFireZoneEvent(this.onOutFireZone);
    this.m_vehicleCollisionListener.outFireZoneEvent += new VehicleCollisionListener.OutFireZoneEvent(this.onOutFireZone);
  }

  private void OnDisable()
  {
    this.m_vehicleCollisionListener.bumpStartEvent -= new VehicleCollisionListener.BumpStartEvent(this.onBumpStart);
    this.m_vehicleCollisionListener.bumpEndEvent -= new VehicleCollisionListener.BumpEndEvent(this.onBumpEnd);
    this.m_vehicleCollisionListener.outFireZoneEvent -= new VehicleCollisionListener.OutFireZoneEvent(this.onOutFireZone);
    // Contacts are cleared here because, with the handlers unsubscribed, no onBumpEnd can remove
    // them while the object is disabled.
    this.m_bumpedEnemies.Clear();
  }

  public delegate void BoostStartEvent();

  public delegate void SlowDown();
}
