/*
 * Turns 2D trigger contacts into three callbacks: bump start and bump end with another vehicle,
 * and leaving the area tagged FireZone. A collider counts as another vehicle when it carries its
 * own listener, and that vehicle's VehicleBehavior is read from the collider's parent. The
 * callbacks are public delegate fields that VehicleBehavior and VehicleCollisionResolver add to
 * and remove from.
 */
using UnityEngine;

public class VehicleCollisionListener : MonoBehaviour
{
  public VehicleCollisionListener.BumpStartEvent bumpStartEvent;
  public VehicleCollisionListener.BumpEndEvent bumpEndEvent;
  public VehicleCollisionListener.OutFireZoneEvent outFireZoneEvent;

  private void OnTriggerEnter2D(Collider2D other)
  {
    if ((Object) other.GetComponent<VehicleCollisionListener>() == (Object) null)
      return;
    VehicleBehavior component = other.transform.parent.GetComponent<VehicleBehavior>();
    if ((Object) component == (Object) null || this.bumpStartEvent == null)
      return;
    this.bumpStartEvent(component);
  }

  private void OnTriggerExit2D(Collider2D other)
  {
    VehicleCollisionListener component = other.GetComponent<VehicleCollisionListener>();
    if ((Object) component != (Object) null)
    {
      VehicleBehavior component1 = component.transform.parent.GetComponent<VehicleBehavior>();
      if ((Object) component1 != (Object) null && this.bumpEndEvent != null)
        this.bumpEndEvent(component1);
    }
    // This check runs apart from the vehicle case, so one exit can raise both callbacks.
    if (!other.CompareTag("FireZone") || this.outFireZoneEvent == null)
      return;
    this.outFireZoneEvent();
  }

  public delegate void BumpEndEvent(VehicleBehavior vehicleBehavior);

  public delegate void BumpStartEvent(VehicleBehavior vehicleBehavior);

  public delegate void OutFireZoneEvent();
}
