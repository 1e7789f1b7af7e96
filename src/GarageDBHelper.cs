/*
 * Assembles garage view models from the garage database provider. Each VehicleUnion or CrewUnion
 * starts from one record, and later init calls look up related basic, type, gun, body and shooting
 * setting records by ids that the earlier init calls filled in. Owned items start from user
 * records, while locked items start from basic catalogue records. Two checks combine this data
 * with level requirements, part stock and the player's soft currency to decide whether an upgrade
 * can start.
 */
using System.Collections.Generic;

public class GarageDBHelper {
    /// <summary>
    /// Maps the garage filter to a body filter. Any filter type other than HEAVY, MEDIUM or LITE
    /// means no body filter, so all owned vehicles are returned.
    /// </summary>
    public static List<VehicleUnion> getOpenVehiclesData(int userId, GarageFilter.FilterType filterType) {
        List<VehicleUnion> returnedData = new List<VehicleUnion>();

        User user = UserDBHelper.getPlayerData();

        I_GarageDBProvider garageDBProvider = DBProvider.instance<I_GarageDBProvider>();

        UnitBodyFilter bodyFilter;
        switch (filterType) {
            case GarageFilter.FilterType.HEAVY:
                bodyFilter = UnitBodyFilter.HEAVY_CAR;
                break;
            case GarageFilter.FilterType.MEDIUM:
                bodyFilter = UnitBodyFilter.MEDIUM_CAR;
                break;
            case GarageFilter.FilterType.LITE:
                bodyFilter = UnitBodyFilter.LITE_CAR;
                break;
            default:
                bodyFilter = UnitBodyFilter.NONE;
                break;
        }

        IEnumerable<Vehicle> user_vehicles = null;
        if (bodyFilter != UnitBodyFilter.NONE) {
            // An empty exclusion list is passed, so no vehicle Id is left out.
            user_vehicles = garageDBProvider.getUserVehiclesWithFilterTypeExcludeIds(userId, bodyFilter, new List<int>());
        } else {
            user_vehicles = garageDBProvider.getUserVehiclesExcludeIds(userId, new List<int>());
        }

        foreach (Vehicle v in user_vehicles) {
            // The order of the init calls matters. Each lookup reads an id (BasicVehicleId,
            // GunTypeId, BasicBodyId, ShootingSettingId) from the union, and the previous init
            // calls are what set it.
            VehicleUnion vehicleData = new VehicleUnion();
            vehicleData.initWithVehicle(v);
            vehicleData.initWithBasicVehicle(DBProvider.instance<I_GarageDBProvider>().getBasicVehicleWithId(v.BasicVehicleId));
            vehicleData.initWithBasicGun(DBProvider.instance<I_GarageDBProvider>().getBasicGunWithId(vehicleData.GunTypeId));
            vehicleData.initWithBasicBody(DBProvider.instance<I_GarageDBProvider>().getBasicBodyWithId(vehicleData.BasicBodyId));
            vehicleData.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(vehicleData.ShootingSettingId));
            returnedData.Add(vehicleData);
        }

        return returnedData;
    }

    /// <summary>
    /// Locked vehicles have no user record, so each union is built from the basic vehicle alone.
    /// </summary>
    public static List<VehicleUnion> getLockedVehiclesData(int userId, GarageFilter.FilterType filterType) {
        List<VehicleUnion> returnedData = new List<VehicleUnion>();

        User user = UserDBHelper.getPlayerData();

        I_GarageDBProvider garageDBProvider = DBProvider.instance<I_GarageDBProvider>();

        UnitBodyFilter bodyFilter;
        switch (filterType) {
            case GarageFilter.FilterType.HEAVY:
                bodyFilter = UnitBodyFilter.HEAVY_CAR;
                break;
            case GarageFilter.FilterType.MEDIUM:
                bodyFilter = UnitBodyFilter.MEDIUM_CAR;
                break;
            case GarageFilter.FilterType.LITE:
                bodyFilter = UnitBodyFilter.LITE_CAR;
                break;
            default:
                bodyFilter = UnitBodyFilter.NONE;
                break;
        }

        IEnumerable<BasicVehicle> user_vehicles = null;
        if (bodyFilter != UnitBodyFilter.NONE) {
            user_vehicles = garageDBProvider.getUserLockedVehiclesWithFilterType(userId, bodyFilter);
        } else {
            user_vehicles = garageDBProvider.getUserLockedVehicles(userId);
        }

        foreach (BasicVehicle v in user_vehicles) {
            VehicleUnion vehicleData = new VehicleUnion();
            vehicleData.initWithBasicVehicle(v);
            vehicleData.initWithBasicGun(DBProvider.instance<I_GarageDBProvider>().getBasicGunWithId(vehicleData.GunTypeId));
            vehicleData.initWithBasicBody(DBProvider.instance<I_GarageDBProvider>().getBasicBodyWithId(vehicleData.BasicBodyId));
            vehicleData.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(vehicleData.ShootingSettingId));
            // Set from the basic record's Id after the init calls, so locked unions carry the
            // basic vehicle Id in the same BasicVehicleId field that owned unions get from
            // initWithVehicle.
            vehicleData.BasicVehicleId = v.Id;
            returnedData.Add(vehicleData);
        }

        return returnedData;
    }
    
    /// <summary>
    /// Builds a vehicle from catalogue data only, with no user record, for the given basic vehicle
    /// Id.
    /// </summary>
    public static VehicleUnion getVehicleBasicData(int basicVehicleId) {
        VehicleUnion vehicle = new VehicleUnion();
        vehicle.initWithBasicVehicle(DBProvider.instance<I_GarageDBProvider>().getBasicVehicleWithId(basicVehicleId));
        vehicle.initWithBasicGun(DBProvider.instance<I_GarageDBProvider>().getBasicGunWithId(vehicle.GunTypeId));
        vehicle.initWithBasicBody(DBProvider.instance<I_GarageDBProvider>().getBasicBodyWithId(vehicle.BasicBodyId));
        vehicle.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(vehicle.ShootingSettingId));
        return vehicle;
    }

    /// <summary>
    /// The user vehicle record comes first, because its BasicVehicleId selects the basic vehicle
    /// used by the rest of the chain.
    /// </summary>
    public static VehicleUnion getVehicleData(int userId, int vehicleId) {
        VehicleUnion vehicle = new VehicleUnion();
        vehicle.initWithVehicle(DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(userId, vehicleId));
        vehicle.initWithBasicVehicle(DBProvider.instance<I_GarageDBProvider>().getBasicVehicleWithId(vehicle.BasicVehicleId));
        vehicle.initWithBasicGun(DBProvider.instance<I_GarageDBProvider>().getBasicGunWithId(vehicle.GunTypeId));
        vehicle.initWithBasicBody(DBProvider.instance<I_GarageDBProvider>().getBasicBodyWithId(vehicle.BasicBodyId));
        vehicle.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(vehicle.ShootingSettingId));
        return vehicle;
    }

    public static CrewUnion getCrewData(int userId, int crewId) {
        CrewUnion crew = new CrewUnion();
        // The provider takes the crew Id before the user Id here.
        crew.initWithCrew(DBProvider.instance<I_GarageDBProvider>().getCrewForUserWithId(crewId, userId));
        crew.initWithBasicCrew(DBProvider.instance<I_GarageDBProvider>().getBasicCrewWithId(crew.BasicCrewId));
        crew.initWithCrewTypeData(DBProvider.instance<I_GarageDBProvider>().getCrewTypeDataWithId(crew.CrewTypeDataId));
        crew.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(crew.ShootingSettingId));
        return crew;
    }

    public static CrewUnion getCrewBasicData(int basicCrewId) {
        CrewUnion crew = new CrewUnion();
        crew.initWithBasicCrew(DBProvider.instance<I_GarageDBProvider>().getBasicCrewWithId(basicCrewId));
        crew.initWithCrewTypeData(DBProvider.instance<I_GarageDBProvider>().getCrewTypeDataWithId(crew.CrewTypeDataId));
        crew.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(crew.ShootingSettingId));
        return crew;
    }

    /// <summary>
    /// Open crew are the user's owned crew records, each completed with basic crew, crew type and
    /// shooting setting data.
    /// </summary>
    public static List<CrewUnion> getOpenCrewData(int userId)
    {
        List<CrewUnion> returnedData = new List<CrewUnion>();

        I_GarageDBProvider garageDBProvider = DBProvider.instance<I_GarageDBProvider>();

        IEnumerable<Crew> user_crews = null;       
        user_crews = garageDBProvider.getOpenCrewsForUser(userId);

        foreach (Crew c in user_crews)
        {
            CrewUnion crewData = new CrewUnion();
            crewData.initWithCrew(c);
            crewData.initWithBasicCrew(DBProvider.instance<I_GarageDBProvider>().getBasicCrewWithId(c.BasicCrewId));
            crewData.initWithCrewTypeData(DBProvider.instance<I_GarageDBProvider>().getCrewTypeDataWithId(crewData.CrewTypeDataId));
            crewData.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(crewData.ShootingSettingId));
            returnedData.Add(crewData);
        }

        return returnedData;
    }

    /// <summary>
    /// Locked crew are basic crew records, and BasicCrewId is set from each record's Id after the
    /// init calls.
    /// </summary>
    public static List<CrewUnion> getLockedCrewData(int userId)
    {
        List<CrewUnion> returnedData = new List<CrewUnion>();

        I_GarageDBProvider garageDBProvider = DBProvider.instance<I_GarageDBProvider>();

        IEnumerable<BasicCrew> user_crews = null;
        user_crews = garageDBProvider.getLockedCrewsForUser(userId);

        foreach (BasicCrew c in user_crews)
        {
            CrewUnion crewData = new CrewUnion();
            crewData.initWithBasicCrew(c);
            crewData.initWithCrewTypeData(DBProvider.instance<I_GarageDBProvider>().getCrewTypeDataWithId(crewData.CrewTypeDataId));
            crewData.initWithShootingSettingData(DBProvider.instance<I_GarageDBProvider>().getShootingSettingWithId(crewData.ShootingSettingId));
            crewData.BasicCrewId = c.Id;
            returnedData.Add(crewData);
        }

        return returnedData;
    }

    /// <summary>
    /// Returns true only when the vehicle is below the level cap, neither upgrade flag is set, and
    /// the next level's requirement for the vehicle's tier is met by both part stocks, the
    /// vehicle's victories and the player's soft currency.
    /// </summary>
    public static bool isVehicleUpgradeAvalible(int userId, int vehicleId) {
        VehicleUnion vehicle = getVehicleData(0, vehicleId);

        // Level 9 is the top level: vehicles there cannot be upgraded.
        if (vehicle.Level > 8) {
            return false;
        }

        // Either flag stops the check before any requirement is looked up.
        if (vehicle.UpgradeFinishTime != 0 || vehicle.IsUpgraded == 1) {
            return false;
        }
        
        // The requirement is looked up for the next level: a level 3, tier 2 vehicle uses the
        // level 4, tier 2 entry.
        VehicleLevelRequirement levelRequirement = 
            DBProvider.instance<I_LevelProgressionProvider>().getVehicleLevelRequirementForLevelAndTier(vehicle.Level + 1, vehicle.Tier);

        PartRequirementData part1 = levelRequirement.getPart1RequirementData();
        PartRequirementData part2 = levelRequirement.getPart2RequirementData();

        Part part1Obj = DBProvider.instance<I_PartDBProvider>().getPart(0, part1.Id);
        Part part2Obj = DBProvider.instance<I_PartDBProvider>().getPart(0, part2.Id);

        // Example: a requirement of 4 of part 1, 2 of part 2, 10 victories and cost 500 passes
        // with part stocks 4 and 2, 12 victories and 500 soft currency. UpgradeCost is truncated
        // to int before the comparison.
        if (part1Obj.Qty >= part1.Amount &&
            vehicle.VictoriesCount >= levelRequirement.NecessaryVictories &&
            part2Obj.Qty >= part2.Amount &&
            UserDBHelper.getPlayerData().SoftCurrency >= (int)levelRequirement.UpgradeCost) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Same shape as the vehicle check, but with a level cap of 5 (levels above 4 are rejected) and
    /// no part requirement. The second argument is used as the crew Id.
    /// </summary>
    public static bool isCrewUpgradeAvalible(int userId, int vehicleId)
    {
        CrewUnion crew = getCrewData(0, vehicleId);

        if (crew.Level > 4)
        {
            return false;
        }

        if (crew.UpgradeFinishTime != 0 || crew.IsUpgraded == 1)
        {
            return false;
        }

        CrewLevelRequirement levelRequirement =
            DBProvider.instance<I_LevelProgressionProvider>().getCrewLevelRequirementForLevelAndTier(crew.Level + 1, crew.Tier);

        if (crew.VictoriesCount >= levelRequirement.NecessaryVictories &&
            UserDBHelper.getPlayerData().SoftCurrency >= (int)levelRequirement.UpgradeCost)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Catalogue lookups by tier, passed straight to the provider.
    /// </summary>
    public static List<BasicVehicle> getVehicleBasicDataByTier(int tier) {
        return DBProvider.instance<I_GarageDBProvider>().getBasicVehiclesWithTier(tier);
    }

    public static List<BasicCrew> getCrewBasicDataByTier(int tier) {
        return DBProvider.instance<I_GarageDBProvider>().getBasicCrewsWithTier(tier);
    }
}
