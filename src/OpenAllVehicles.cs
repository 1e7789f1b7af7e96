/*
 * Creates one new vehicle for each basic vehicle still locked for user 0, with filter type NONE.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenAllVehicles : MonoBehaviour {

	void openAllVehicles() {
		List<VehicleUnion> vehicles = GarageDBHelper.getLockedVehiclesData(0, GarageFilter.FilterType.NONE);

				foreach (VehicleUnion vehicle in vehicles) {
					MapDBHelper.createNewVehicleOfType(vehicle.BasicVehicleId);
				}
	}
}
