/*
 * Serves as the single data-access object for the game's SQLite file, behind all the provider
 * interfaces it implements. instance<T>() builds it once, opening a DataService on dbName and
 * creating the whole schema when no User table exists, then hands it out cast to the requested
 * interface. The query methods share that one connection: Table<T>() lookups, parameterized SQL
 * and a few raw SQL strings. Single-row lookups through First() or [0] throw on a missing row,
 * while getMapElement and getLocation return an empty result instead. Config rows are read once
 * into memory and parsed on demand by the typed getters, and clear() closes the connection so the
 * next instance<T>() starts over.
 */
using System;
using System.Globalization;
using SQLite4Unity3d;
using System.Collections.Generic;
using System.Linq;

public class DBProvider : I_ConfigDBProvider, I_DBProvider, I_GarageDBProvider, I_GatchaDBProvider, I_LevelProgressionProvider, I_MapDBProvider, I_PartDBProvider, I_StoreDBProvider, I_UserDBProvider
{
    /// <summary>
    /// Config rows cached by loadData on first use; null means not loaded yet. Rows written to
    /// Config after that are not seen until clear() and a new instance.
    /// </summary>
    private List<Config> m_savedData;
	/// <summary>
	/// Connection owned by this provider and opened in init(); every query method assumes init()
	/// has already run.
	/// </summary>
	private DataService dataService;
	/// <summary>
	/// File name handed to DataService by both init() and createDB(), so both open the same
	/// database.
	/// </summary>
	public static string dbName = "Bump_db.sqlite";
    
    /// <summary>
    /// Leaves dataService null. instance&lt;T&gt;() calls init() right after construction, and a
    /// provider built any other way needs init() before any query.
    /// </summary>
    public DBProvider ()
	{

	}

    /// <summary>
    /// Loads the whole Config table once and reuses the list afterwards, so each getter below does
    /// a linear search in memory rather than a query.
    /// </summary>
    private void loadData()
    {
        if (m_savedData == null)
        {
            m_savedData = new List<Config>(dataService.connection.Table<Config>());
        }
    }

    /// <summary>
    /// Throws NullReferenceException if no Config row has this name. Data is read with a dot
    /// decimal, as it is stored, whatever the device's culture.
    /// </summary>
    public float getFloatValue(string name)
    {
        loadData();
        return float.Parse(m_savedData.Find(record => record.Name == name).Data, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Like getFloatValue, throws NullReferenceException if no row has this name; Int32.Parse here
    /// reads Data in the current culture's format.
    /// </summary>
    public int getIntValue(string name)
    {
        loadData();
        return Int32.Parse(m_savedData.Find(record => record.Name == name).Data);
    }


    /// <summary>
    /// Splits Data on commas, e.g. "3,5,8" gives [3, 5, 8]. Spaces around a number still parse, but
    /// an empty Data or a trailing comma leaves an empty piece and int.Parse throws
    /// FormatException.
    /// </summary>
    public int[] getIntArrayValue(string name)
    {
        loadData();

        string[] stringData = m_savedData.Find(record => record.Name == name).Data.Split(',');
        return Array.ConvertAll<string, int>(stringData, int.Parse);
    }

    /// <summary>
    /// Same split as getIntArrayValue, but each piece is parsed with a dot decimal, e.g. "0.5,1.25"
    /// gives [0.5, 1.25] whatever the device culture.
    /// </summary>
    public float[] getFloatArrayValue(string name)
    {
        loadData();

        string[] stringData = m_savedData.Find(record => record.Name == name).Data.Split(',');
        return Array.ConvertAll<string, float>(stringData, x => float.Parse(x, CultureInfo.InvariantCulture));
    }

    #region System

    /// <summary>
    /// Shared provider; null until the first instance&lt;T&gt;() and again after clear().
    /// </summary>
    protected static DBProvider _instance;

    /// <summary>
    /// Casts with as, so asking for a type the provider does not implement returns null rather than
    /// throwing.
    /// </summary>
    public static T instance<T> () where T : class{
		if (_instance == null) {
			DBProvider instance = new DBProvider();
			// _instance is set before init() runs, so a call to instance<T>() made during init()
			// or createDB() gets this object instead of building another.
			_instance = instance;
			instance.init();
		}
		return _instance as T;
	}

	/// <summary>
	/// Closes this provider's connection and drops the shared reference. The next instance&lt;T&gt;()
	/// builds a new provider and reloads Config from the database.
	/// </summary>
	public void clear () {
		dataService.connection.Close();
		_instance = null;
	}
	
	/// <summary>
	/// The User table is the marker for an existing database: if it is missing, createDB() builds
	/// every table; if it exists, no other table is checked. Being virtual, an override replaces
	/// both the connection and this check.
	/// </summary>
	protected virtual void init () {
		dataService = new DataService(dbName);
		if (!dataService.tableExists<User>()) {
			createDB();
		}
	}

	public DataService getDataService () {
		return dataService;
	}
	
	/// <summary>
	/// Destroys all stored data: each table is dropped and then created with an empty schema. It
	/// opens its own DataService on the same file as init() and closes it when done.
	/// </summary>
	public virtual void createDB () {
		// A local connection that shadows the field, so createDB() does not rely on the one init()
		// opened.
		DataService dataService = new DataService(dbName);

        // All drops run before any create, so each table is rebuilt from its current class mapping
        // rather than altered in place.
        dataService.connection.DropTable<User>();
        dataService.connection.DropTable<BasicCrew>();
        dataService.connection.DropTable<BasicGun>();
        dataService.connection.DropTable<BasicVehicle>();
        dataService.connection.DropTable<Convoy>();
        dataService.connection.DropTable<Crew>();
        dataService.connection.DropTable<MapPoint>();
        dataService.connection.DropTable<Vehicle>();
        dataService.connection.DropTable<BasicBody>();
        dataService.connection.DropTable<CrewTypeData>();
        dataService.connection.DropTable<MapPoint>();
        dataService.connection.DropTable<MapRoad>();
        dataService.connection.DropTable<CapitalCity>();
        dataService.connection.DropTable<BlackMarket>();
        dataService.connection.DropTable<GasStation>();
        dataService.connection.DropTable<Blockade>();
        dataService.connection.DropTable<ShootingSetting>();
        dataService.connection.DropTable<GameResource>();
        dataService.connection.DropTable<Config>();
        dataService.connection.DropTable<Part>();
        dataService.connection.DropTable<PartType>();
        dataService.connection.DropTable<Area>();
        dataService.connection.DropTable<XPLevel>();
        dataService.connection.DropTable<CrewLevelModifier>();
        dataService.connection.DropTable<CrewLevelRequirement>();
        dataService.connection.DropTable<VehicleLevelModifier>();
        dataService.connection.DropTable<VehicleLevelRequirement>();
        dataService.connection.DropTable<VehicleConfigForLevel>();
        dataService.connection.DropTable<Bot>();
        dataService.connection.DropTable<GatchaItemType>();
        dataService.connection.DropTable<GatchaOpenPrice>();
        dataService.connection.DropTable<InAppItem>();
        dataService.connection.DropTable<CurrencyExchangeItem>();
        dataService.connection.DropTable<AnalyticsData>();

        // Tables start empty, and nothing here fills Config, so the Config getters throw until
        // rows are inserted.
        dataService.connection.CreateTable<User>();
        dataService.connection.CreateTable<BasicCrew>();
        dataService.connection.CreateTable<BasicGun>();
        dataService.connection.CreateTable<BasicVehicle>();
        dataService.connection.CreateTable<Convoy>();
        dataService.connection.CreateTable<Crew>();
        dataService.connection.CreateTable<MapPoint>();
        dataService.connection.CreateTable<Vehicle>();
        dataService.connection.CreateTable<BasicBody>();
        dataService.connection.CreateTable<CrewTypeData>();
        dataService.connection.CreateTable<MapPoint>();
        dataService.connection.CreateTable<MapRoad>();
        dataService.connection.CreateTable<CapitalCity>();
        dataService.connection.CreateTable<BlackMarket>();
        dataService.connection.CreateTable<GasStation>();
        dataService.connection.CreateTable<Blockade>();
        dataService.connection.CreateTable<ShootingSetting>();
        dataService.connection.CreateTable<GameResource>();
        dataService.connection.CreateTable<Config>();
        dataService.connection.CreateTable<Part>();
        dataService.connection.CreateTable<PartType>();
        dataService.connection.CreateTable<Area>();
        dataService.connection.CreateTable<XPLevel>();
        dataService.connection.CreateTable<CrewLevelModifier>();
        dataService.connection.CreateTable<CrewLevelRequirement>();
        dataService.connection.CreateTable<VehicleLevelModifier>();
        dataService.connection.CreateTable<VehicleLevelRequirement>();
        dataService.connection.CreateTable<VehicleConfigForLevel>();
        dataService.connection.CreateTable<Bot>();
        dataService.connection.CreateTable<GatchaItemType>();
        dataService.connection.CreateTable<GatchaOpenPrice>();
        dataService.connection.CreateTable<InAppItem>();
        dataService.connection.CreateTable<CurrencyExchangeItem>();
        dataService.connection.CreateTable<AnalyticsData>();
        // Only this local connection is closed; the one init() stored in the field stays open.
        dataService.connection.Close();
    }

	/// <summary>
	/// Backup and restore act through this provider's DataService, so both need init() to have run.
	/// </summary>
	public virtual void backupDB () {
		dataService.DBBackup();
	}
	
	public virtual void restoreDB () {
		dataService.restoreDB();
	}
	
	/// <summary>
	/// Pairs with commit(); writes made through the row methods in between run on the same
	/// connection and are committed together.
	/// </summary>
	public virtual void beginTransaction () {
		dataService.connection.BeginTransaction();		
	}
	
	public virtual void commit () {
		dataService.connection.Commit();
	}
	
	/// <summary>
	/// Finds the row to change by the primary key of the object's runtime type mapping.
	/// </summary>
	public virtual void updateRowValue (object row) {
        dataService.connection.Update(row);
	}
	
	/// <summary>
	/// Adds a new row for the object's runtime type; with an autoincrement key, the new key is
	/// written back into the object.
	/// </summary>
	public virtual void insertRowValue (object row) {
		dataService.connection.Insert (row);
	}
	
	/// <summary>
	/// Deletes by the primary key of the object's mapping, so the object's key must be set.
	/// </summary>
	public virtual void removeRow (object row) {
		dataService.connection.Delete (row);
	}
	
	/// <summary>
	/// Runs the SQL exactly as given, with no bound parameters, and maps result columns onto T's
	/// properties by name; columns with no matching property are skipped.
	/// </summary>
	public virtual IEnumerable<T> getQueryResult<T> (string query) where T: class, new()
	{
		string SQL = query;
		List<T> stockQuery = dataService.connection.Query<T> (SQL);
		return stockQuery;
	}
	
	/// <summary>
	/// Reads the table name from T's mapping, so it works for any mapped type. It gives the highest
	/// Id, not a row count, and returns 0 on an empty table because ExecuteScalar then yields
	/// default(int).
	/// </summary>
	public virtual int getLastTableId<T> () {
        TableMapping table = dataService.connection.GetMapping(typeof(T));
		
		string SQL = "SELECT Id FROM " + table.TableName + " ORDER BY Id DESC LIMIT 1"; 
		
		int lastId = dataService.connection.ExecuteScalar<int>(SQL);
		return lastId;
	}

    #endregion

    #region AppEngine

    public IEnumerable<Vehicle> getUserVehicles(int userId)
    {
        // Returns the TableQuery unevaluated: the SQL runs each time the result is enumerated, so
        // a caller that walks it twice queries twice.
        return dataService.connection.Table<Vehicle>().Where(x => x.UserId == userId);
    }

    public Vehicle getUserVehicleWithId(int userId, int id)
    {
       // First() throws InvalidOperationException when no row matches; the same holds for each
       // Table<T>().Where(...).First() lookup below.
       return dataService.connection.Table<Vehicle>().Where(x => x.UserId == userId && x.Id == id).First();
    }

    public List<Vehicle> getVehiclesByBasicVehicleId(int userId, int basicVehicleId)
    {
        // Both ids are bound as parameters in the order of the ? marks.
        string SQL = "SELECT * FROM Vehicle WHERE UserId = ? AND BasicVehicleId = ?"; 
		List<Vehicle> vehicles = dataService.connection.Query<Vehicle> (SQL, userId, basicVehicleId);
        return vehicles;
    }

    public List<Crew> getCrewsByBasicCrewId(int userId, int basicCrewId)
    {
        string SQL = "SELECT * FROM Crew WHERE UserId = ? AND BasicCrewId = ?";
        List<Crew> crews = dataService.connection.Query<Crew>(SQL, userId, basicCrewId);
        return crews;
    }

    public BasicVehicle getBasicVehicleWithId(int id)
    {
        return dataService.connection.Table<BasicVehicle>().Where(x => x.Id == id).First();
    }

    public BasicGun getBasicGunWithId(int id)
    {
        return dataService.connection.Table<BasicGun>().Where(x => x.Id == id).First();
    }

    /// <summary>
    /// Builds a clause to append after an existing WHERE, e.g. [4, 7] gives "AND Id NOT IN
    /// ('4','7')". An empty list gives an empty string, so nothing is excluded. A query that joins
    /// tables names its own idColumn, e.g. "t1.Id", as a bare Id would be ambiguous.
    /// </summary>
    private string genExcludeList(List<int> excludeIds, string idColumn = "Id")
    {
        string excludeList = string.Empty;
        if (excludeIds.Count != 0) {
            excludeList = "AND " + idColumn + " NOT IN (";
            bool firstItem = true;
            foreach (int excludeId in excludeIds)
            {
                if (firstItem) {
                    firstItem = false;
                } else {
                    excludeList += ",";
                }

                excludeList += "'" + excludeId.ToString() + "'";
            }

            excludeList += ")";
        }
        return excludeList;
    }


    public IEnumerable<Vehicle> getUserVehiclesExcludeIds(int userId, List<int> excludeIds)
    {
        // E.g. userId 1 and excludeIds [4, 7] run "SELECT * FROM Vehicle WHERE UserId = ? AND Id
        // NOT IN ('4','7')" with 1 bound; the space after the ? keeps it apart from the appended
        // AND.
        string SQL = "SELECT * FROM Vehicle WHERE UserId = ? "
            + genExcludeList(excludeIds);

        return dataService.connection.Query<Vehicle>(SQL, userId);
    }

    public IEnumerable<Vehicle> getUserVehiclesWithFilterTypeExcludeIds(int userId, UnitBodyFilter filterType, List<int> excludeIds)
    {
        // Keeps only vehicles whose basic vehicle's body has the given filter; the filter test
        // sits in the JOIN, so its ? comes before the one in WHERE.
        string SQL = "SELECT t1.*,t3.BodyFilter FROM Vehicle t1 "
            + "JOIN BasicVehicle t2 ON t1.BasicVehicleId = t2.Id "
            + "JOIN BasicBody t3 ON t2.BasicBodyId = t3.Id AND t3.BodyFilter = ? "
            + "WHERE UserId = ? "
            + genExcludeList(excludeIds, "t1.Id");
     
        // Argument order follows the ? marks: the filter, as its int value, then userId.
        return dataService.connection.Query<Vehicle>(SQL, (int)filterType, userId);
    }


    public IEnumerable<BasicVehicle> getUserLockedVehiclesWithFilterType(int userId, UnitBodyFilter filterType)
    {
        // Locked means a BasicVehicle with no Vehicle row for this user: the inner query drops the
        // types the user owns, then the join keeps those whose body has the filter.
        string SQL = "SELECT t1.* from (SELECT * From BasicVehicle where ID NOT in (select BasicVehicleId from Vehicle where UserId = ?)) t1 JOIN BasicBody t2 ON t1.BasicBodyId = t2.Id AND t2.BodyFilter = ?";

        // userId fills the inner query's ? and the filter fills the JOIN's, in that order.
        return dataService.connection.Query<BasicVehicle>(SQL, userId, (int)filterType);
    }

    public IEnumerable<BasicVehicle> getUserLockedVehicles(int userId)
    {
        // Same locked test as above without the body filter.
        string SQL = "SELECT t1.* From BasicVehicle t1  where ID NOT in (select BasicVehicleId from Vehicle where UserId = ?)";

        return dataService.connection.Query<BasicVehicle>(SQL, userId);
    }


    public BasicBody getBasicBodyWithId(int id)
    {
        return dataService.connection.Table<BasicBody>().Where(x => x.Id == id).First();
    }

    public IEnumerable<Crew> getOpenCrewsForUser(int userId)
    {
        // Owned crews; like getUserVehicles, the query runs lazily on enumeration.
        return dataService.connection.Table<Crew>().Where(x => x.UserId == userId);
    }

    public IEnumerable<BasicCrew> getLockedCrewsForUser(int userId)
    {
		// BasicCrew rows with no Crew row for this user, the same locked test as for vehicles.
		string SQL = "SELECT t1.* From BasicCrew t1  where ID NOT in (select BasicCrewId from Crew where UserId = ?)";
		
        return dataService.connection.Query<BasicCrew>(SQL, userId);
    }

    public CrewTypeData getCrewTypeDataWithId(int id) 
    {
        return dataService.connection.Table<CrewTypeData>().Where(x => x.Id == id).First();
    }

    public BasicCrew getBasicCrewWithId(int id)
    {
        return dataService.connection.Table<BasicCrew>().Where(x => x.Id == id).First();
    }

    /// <summary>
    /// Takes id first and userId second, the reverse of getUserVehicleWithId.
    /// </summary>
    public Crew getCrewForUserWithId(int id, int userId)
    {
        return dataService.connection.Table<Crew>().Where(x => x.UserId == userId && x.Id == id).First();
    }

    public Convoy getConvoyForUserWithId(int id, int userId)
    {
        return dataService.connection.Table<Convoy>().Where(x => x.UserId == userId && x.Id == id).First();
    }

    public ShootingSetting getShootingSettingWithId(int id)
    {
        return dataService.connection.Table<ShootingSetting>().Where(x => x.Id == id).First();
    }

    public List<BasicCrew> getBasicCrewsWithTier(int tier)
    {
        // ToList() runs the query at once, unlike the lazy IEnumerable lookups above.
        return dataService.connection.Table<BasicCrew>().Where(x => x.Tier == tier).ToList();
    }

    public List<BasicVehicle> getBasicVehiclesWithTier(int tier)
    {
        return dataService.connection.Table<BasicVehicle>().Where(x => x.Tier == tier).ToList();
    }

    #endregion

    #region Gatcha

    public GatchaOpenPrice getOpenPriceByIndex(int index)
    {
        // Picks the row with the largest Id not above index: with rows 1, 2 and 5, index 4 gives
        // row 2 and index 9 gives row 5.
        string SQL = "SELECT * FROM GatchaOpenPrice WHERE Id <= ? ORDER BY Id DESC LIMIT 1";
        List<GatchaOpenPrice> gatchaOpenPriceCollection = dataService.connection.Query<GatchaOpenPrice>(SQL, index);
        // Throws ArgumentOutOfRangeException when index is below the smallest Id, since the query
        // then returns no rows.
        return gatchaOpenPriceCollection[0];
    }

    public List<GatchaItemType> getGatchaItemTypes()
    {
        string SQL = "SELECT * FROM GatchaItemType";
        List<GatchaItemType> gatchaItemTypeCollection = dataService.connection.Query<GatchaItemType>(SQL);
        return gatchaItemTypeCollection;
    }

    #endregion

    #region Player Progression

    public VehicleLevelRequirement getVehicleLevelRequirementForLevelAndTier(int level, int tier)
    {
        return dataService.connection.Table<VehicleLevelRequirement>().Where(x => x.Level == level && x.Tier == tier).First();
    }

    public CrewLevelRequirement getCrewLevelRequirementForLevelAndTier(int level, int tier)
    {
        return dataService.connection.Table<CrewLevelRequirement>().Where(x => x.Level == level && x.Tier == tier).First();
    }

    /// <summary>
    /// Returns a list, empty when no row has this Id, rather than throwing like the First()
    /// lookups.
    /// </summary>
    public List<VehicleLevelModifier> getVehicleLevelModifierWithId(int id)
    {
        return dataService.connection.Table<VehicleLevelModifier>().Where(x => x.Id == id).ToList();
    }

    public List<CrewLevelModifier> getCrewLevelModifierWithId(int id)
    {
        return dataService.connection.Table<CrewLevelModifier>().Where(x => x.Id == id).ToList();
    }

    public VehicleConfigForLevel getVehicleConfigForLevelAndTier(int level, int tier)
    {
        // First() throws when no configuration exists for this level and tier pair.
        return dataService.connection.Table<VehicleConfigForLevel>().Where(x => x.Level == level && x.Tier == tier).First();
    }

    #endregion

    #region Map

    /// <summary>
    /// Shared lookup for the map tables keyed by a location: the table name comes from T's class
    /// name, so it works only where the two match. SQLite compares column names without regard to
    /// case, so the casing of Locationid does not affect the match.
    /// </summary>
    private T getMapElement<T>(int locationId) where T : new()
    {
        string SQL = "SELECT * FROM " + typeof(T).Name + " WHERE Locationid = ? ";
        List<T> points = dataService.connection.Query<T>(SQL, locationId);
        // Two or more rows for one location throw a plain Exception; no row gives default(T),
        // which is null for a class type, so callers must check the result.
        if (points.Count > 1)
            throw (new Exception("Several locations with same id"));
        if (points.Count < 1)
            return default(T);
        return points[0];
    }
    
    public CapitalCity getCapitalCity(int locationId)
    {
        return getMapElement<CapitalCity>(locationId);
    }

    public BlackMarket getBlackMarket(int locationId)
    {
        return getMapElement<BlackMarket>(locationId);
    }

    public GasStation getGasStation(int locationId)
    {
        return getMapElement<GasStation>(locationId);
    }

    public Blockade getBlockade(int locationId)
    {
        return getMapElement<Blockade>(locationId);
    }

    /// <summary>
    /// Same one-or-none rule as getMapElement, but keyed on the point's own Id.
    /// </summary>
    public MapPoint getLocation(int locationId)
    {
        string SQL = "SELECT * FROM MapPoint WHERE Id = ? ";
        List<MapPoint> points = dataService.connection.Query<MapPoint>(SQL, locationId);
        if (points.Count > 1)
            throw(new Exception("Several locations with same id"));
        if (points.Count < 1)
            return null;
        return points[0];
    }

    public List<MapRoad> getMapRoads()
    {
        string SQL = "SELECT * FROM MapRoad";
        return dataService.connection.Query<MapRoad>(SQL);
    }

	public List<MapPoint> getMapPoints()
	{
		string SQL = "SELECT * FROM MapPoint";
		return dataService.connection.Query<MapPoint>(SQL);
	}
	
    public List<CapitalCity> getCapitalCities()
    {
        string SQL = "SELECT * FROM CapitalCity";
        return dataService.connection.Query<CapitalCity>(SQL);
    }

    public List<BlackMarket> getBlackMarkets()
    {
        string SQL = "SELECT * FROM BlackMarket";
        return dataService.connection.Query<BlackMarket>(SQL);
    }


    public List<GasStation> getGasStations()
    {
        string SQL = "SELECT * FROM GasStation";
        return dataService.connection.Query<GasStation>(SQL);
    }

    public List<Blockade> getBlockades()
    {
        string SQL = "SELECT * FROM Blockade";
        return dataService.connection.Query<Blockade>(SQL);
    }

    public List<User> findUsersOnRoad(int locationId, int destinationId)
    {
        // Matches one direction only: users going from locationId to destinationId, so swapping
        // the ids finds traffic going the other way.
        string SQL = "SELECT * from User where User.LocationId = ? AND User.DestinationId = ?";
        List<User> users = dataService.connection.Query<User>(SQL, locationId, destinationId);
        return users;
    }

    public List<Bot> findBotsOnRoad(int locationId, int destinationId)
    {
        // Joins through User, so a bot is found by the position of the user its UserId points to.
        string SQL = "SELECT Bot.* from Bot, User where Bot.UserId = User.Id AND User.LocationId = ? AND User.DestinationId = ?";
        return dataService.connection.Query<Bot>(SQL, locationId, destinationId);
    }

    public List<Area> getAreas()
    {
        string SQL = "SELECT * FROM Area";
        return dataService.connection.Query<Area>(SQL);
    }

    public Area getArea(int id)
    {
        string SQL = "SELECT * FROM Area WHERE Area.Id = ?";
        // Indexing [0] throws ArgumentOutOfRangeException when no row matches; the same holds for
        // each Query<T>(...)[0] lookup below.
        return dataService.connection.Query<Area>(SQL, id)[0];
    }

    public Area getAreaByCapitalCityId(int capitalCityId)
    {
        string SQL = "SELECT * FROM Area WHERE Area.CapitalCityId = ?";
        // Without an ORDER BY, whichever row SQLite returns first is taken if several Areas name
        // this capital city.
        return dataService.connection.Query<Area>(SQL, capitalCityId)[0];
    }

    public Bot getBotWithId(int id)
    {
        string SQL = "SELECT * from Bot where Bot.Id = ?";
        return dataService.connection.Query<Bot>(SQL, id)[0];
    }

    #endregion

    #region Shop

    public Part getPart(int userId, int partTypeId)
    {
        string SQL = "SELECT * FROM Part WHERE UserId = ? AND PartTypeId = ?";
        // A part is identified by owner and part type together; userId binds first.
        return dataService.connection.Query<Part>(SQL, userId, partTypeId)[0];
    }

    public PartType getPartType(int partTypeId)
    {
        string SQL = "SELECT * FROM PartType WHERE Id = ?";
        return dataService.connection.Query<PartType>(SQL, partTypeId)[0];
    }

    public PartType findPartType(int partSubType, int partRank)
    {
        // A part type is found by subtype and rank together.
        string SQL = "SELECT * FROM PartType WHERE SubTypeId = ? AND Rank = ?";
        return dataService.connection.Query<PartType>(SQL, partSubType, partRank)[0];
    }

    public InAppItem getInAppItem(int id)
    {
        string SQL = "SELECT * FROM InAppItem WHERE Id = ?";
        return dataService.connection.Query<InAppItem>(SQL, id)[0];
    }

    public CurrencyExchangeItem getCurrencyExchangeItem(int id)
    {
        string SQL = "SELECT * FROM CurrencyExchangeItem WHERE Id = ?";
        return dataService.connection.Query<CurrencyExchangeItem>(SQL, id)[0];
    }

    public List<InAppItem> getInAppItems()
    {
        string SQL = "SELECT * FROM InAppItem";
        return dataService.connection.Query<InAppItem>(SQL);
    }

    public InAppItem getInAppItemByGooglePlayId(string googlePlayInAppId)
    {
        string SQL = "SELECT * FROM InAppItem WHERE GooglePlayId = ?";
        // Maps a Google Play product id back to the store's own item row.
        return dataService.connection.Query<InAppItem>(SQL, googlePlayInAppId)[0];
    }

    #endregion

    #region User

    public User getUserWithId(int userId)
    {
        return dataService.connection.Table<User>().Where(x => x.Id == userId).First();
    }

    public GameResource getResource(int userId, int resourceId)
    {
        return dataService.connection.Table<GameResource>().Where(item => item.Id == resourceId && item.UserId == userId).First();
    }

    #endregion

    #region Server

    public void resetBotLocations()
    {
        // Moves every user except Id 0 off the map by setting both ids to -1, the value SkipMoving
        // reads as no destination. The UPDATE runs through Query<MapRoad>, whose returned list
        // holds no rows and is discarded.
        string SQL = "UPDATE User SET LocationId = -1, DestinationId = -1 WHERE Id != 0";
        dataService.connection.Query<MapRoad>(SQL);
    }

    public XPLevel getXPLevel(int levelId)
    {
        string SQL = "SELECT * FROM XPLevel WHERE Id = ?";
        return dataService.connection.Query<XPLevel>(SQL, levelId)[0];
    }

    public List<User> getUsers()
    {
        string SQL = "SELECT * FROM User";
        return dataService.connection.Query<User>(SQL);
    }

    public AnalyticsData getAnalyticsData()
    {
        // Returns whichever row comes first and throws InvalidOperationException when the table is
        // empty.
        return dataService.connection.Table<AnalyticsData>().First();
    }

    #endregion
}
