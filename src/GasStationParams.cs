/*
 * Empty marker component: its presence on a point marks that location as a gas station.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GasStationParams : MonoBehaviour {

}
