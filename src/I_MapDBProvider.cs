using System.Collections.Generic;

/// <summary>
/// Map data contract: single map places fetched by location id, full lists of roads, points,
/// cities, markets, stations, blockades and areas, and the users or bots found between two location
/// ids.
/// </summary>
public interface I_MapDBProvider
{
  CapitalCity getCapitalCity(int locationId);

  BlackMarket getBlackMarket(int locationId);

  GasStation getGasStation(int locationId);

  Blockade getBlockade(int locationId);

  MapPoint getLocation(int locationid);

  List<MapRoad> getMapRoads();

  List<MapPoint> getMapPoints();

  List<CapitalCity> getCapitalCities();

  List<BlackMarket> getBlackMarkets();

  List<GasStation> getGasStations();

  List<Blockade> getBlockades();

  /// <summary>
  /// Road lookups take the starting location id first, then the destination id.
  /// </summary>
  List<User> findUsersOnRoad(int locationId, int destinationId);

  List<Bot> findBotsOnRoad(int locationId, int destinationId);

  List<Area> getAreas();

  /// <summary>
  /// Finds an area from a capital city id, while getArea takes the area's own id.
  /// </summary>
  Area getAreaByCapitalCityId(int capitalCityId);

  Area getArea(int id);

  Bot getBotWithId(int id);
}
