/*
 * Makes a vehicle follow the first vehicle ahead of it that it bumps: while one is recorded,
 * isInCollision is true and VehicleBehavior.getCurrentSpeed uses that vehicle's speed instead of
 * its own. The record is set and cleared by the same listener bump callbacks that VehicleBehavior
 * uses.
 */
using UnityEngine;

[RequireComponent(typeof (VehicleBehavior))]
public class VehicleCollisionResolver : MonoBehaviour
{
  private VehicleBehavior m_colliderVehicle;
  private VehicleBehavior m_currentVehicle;
  [SerializeField]
  private VehicleCollisionListener m_vehicleCollisionListener;

  public bool isInCollision()
  {
    return (Object) this.m_colliderVehicle != (Object) null;
  }

  /// <summary>
  /// Call only while isInCollision is true; speeds chain, so a vehicle behind a blocked vehicle
  /// takes the speed of the one at the front.
  /// </summary>
  public float calcSpeedOverride()
  {
    return this.m_colliderVehicle.getCurrentSpeed();
  }

  private void Awake()
  {
    this.m_currentVehicle = this.GetComponent<VehicleBehavior>();
  }

  private void Update()
  {
  }

  private bool isFrontObstacle(VehicleBehavior other)
  {
    // Ahead means a strictly higher world y: self at 2 and other at 3 gives 1 > 0, and equal
    // heights do not count.
    return (double) other.transform.position.y - (double) this.transform.position.y > 0.0;
  }

  private void onBumpStart(VehicleBehavior other)
  {
    // Keeps the first front obstacle; other vehicles bumped meanwhile are ignored until it leaves.
    if (!((Object) this.m_colliderVehicle == (Object) null) || !this.isFrontObstacle(other))
      return;
    this.m_colliderVehicle = other;
  }

  private void onBumpEnd(VehicleBehavior other)
  {
    // Only the recorded vehicle's exit clears the record.
    if (!((Object) this.m_colliderVehicle == (Object) other))
      return;
    this.m_colliderVehicle = (VehicleBehavior) null;
  }

  private void OnEnable()
  {
    this.m_vehicleCollisionListener.bumpStartEvent -= new VehicleCollisionListener.BumpStartEvent(this.onBumpStart);
    this.m_vehicleCollisionListener.bumpStartEvent += new VehicleCollisionListener.BumpStartEvent(this.onBumpStart);
    this.m_vehicleCollisionListener.bumpEndEvent -= new VehicleCollisionListener.BumpEndEvent(this.onBumpEnd);
    this.m_vehicleCollisionListener.bumpEndEvent += new VehicleCollisionListener.BumpEndEvent(this.onBumpEnd);
  }

  private void OnDisable()
  {
    this.m_vehicleCollisionListener.bumpStartEvent -= new VehicleCollisionListener.BumpStartEvent(this.onBumpStart);
    this.m_vehicleCollisionListener.bumpEndEvent -= new VehicleCollisionListener.BumpEndEvent(this.onBumpEnd);
  }
}
