/*
 * Query contract for garage data: a user's vehicles and crews, locked basic vehicles and crews,
 * and catalogue records fetched by id or by tier. Most methods take a userId; getUserVehicles and
 * getOpenCrewsForUser default it to 0 when it is omitted.
 */
using System.Collections.Generic;

public interface I_GarageDBProvider
{
  IEnumerable<Vehicle> getUserVehicles(int userId = 0);

  Vehicle getUserVehicleWithId(int userId, int id);

  List<Vehicle> getVehiclesByBasicVehicleId(int userId, int basicVehicleId);

  List<Crew> getCrewsByBasicCrewId(int userId, int basicCrewId);

  BasicVehicle getBasicVehicleWithId(int id);

  BasicGun getBasicGunWithId(int id);

  IEnumerable<Vehicle> getUserVehiclesExcludeIds(int userId, List<int> excludeIds);

  /// <summary>
  /// Combines a body filter with an exclusion list; UnitBodyFilter.NONE is the enum's zero value.
  /// </summary>
  IEnumerable<Vehicle> getUserVehiclesWithFilterTypeExcludeIds(
    int userId,
    UnitBodyFilter filterType,
    List<int> excludeIds);

  IEnumerable<BasicVehicle> getUserLockedVehiclesWithFilterType(
    int userId,
    UnitBodyFilter filterType);

  IEnumerable<BasicVehicle> getUserLockedVehicles(int userId);

  BasicBody getBasicBodyWithId(int id);

  IEnumerable<Crew> getOpenCrewsForUser(int userId = 0);

  IEnumerable<BasicCrew> getLockedCrewsForUser(int userId);

  CrewTypeData getCrewTypeDataWithId(int id);

  BasicCrew getBasicCrewWithId(int id);

  /// <summary>
  /// Unlike getUserVehicleWithId, this takes the item id first and the userId second.
  /// </summary>
  Crew getCrewForUserWithId(int id, int userId);

  /// <summary>
  /// Same order as getCrewForUserWithId: convoy id first, then userId.
  /// </summary>
  Convoy getConvoyForUserWithId(int id, int userId);

  ShootingSetting getShootingSettingWithId(int id);

  List<BasicCrew> getBasicCrewsWithTier(int tier);

  List<BasicVehicle> getBasicVehiclesWithTier(int tier);
}
