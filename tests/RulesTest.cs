using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base of the tests of the game's rules on its data: catches raised events and logged analytics,
/// and enters an area as the areas map does.
/// </summary>
public abstract class RulesTest : GameTest
{
    protected static List<T> listen<T>() where T : GameEvent
    {
        List<T> raised = new List<T>();
        EventManager.Instance.AddListener<T>(raised.Add);
        return raised;
    }

    protected static Amplitude.LoggedEvent lastLogged(string name)
    {
        return Amplitude.Instance.loggedEvents.Last(e => e.name == name);
    }

    protected static void save(object row)
    {
        DBProvider.instance<I_DBProvider>().updateRowValue(row);
    }

    protected static Vehicle vehicle(int id)
    {
        return DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, id);
    }

    protected static Crew crew(int id)
    {
        return DBProvider.instance<I_GarageDBProvider>().getCrewForUserWithId(id, 0);
    }

    protected static int partQty(int partTypeId)
    {
        return PartsDBHelper.getPart(0, partTypeId).Qty;
    }

    /// <summary>
    /// What AreaMapController.enterAreaInternal writes: the area's start point, no destination,
    /// the start point added to the visited ones.
    /// </summary>
    protected static void enterArea(int areaId)
    {
        Area area = MapDBHelper.getArea(areaId);
        User user = UserDBHelper.getPlayerData();
        user.LocationId = area.StartPointId;
        user.AreaId = area.Id;
        user.DestinationId = -1;
        user.Position = 0;
        user.VisitedLocations = MapDBHelper.updateVisitedPoints(user.VisitedLocations, area.StartPointId);
        UserDBHelper.updatePlayer(user);
    }
}
