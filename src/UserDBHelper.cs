/*
 * Keeps the current player's User row cached and writes player changes through DBProvider. It
 * raises events so that listeners see new currency, rank point, XP and cargo values. It also
 * builds capital city part rewards: a part rank is drawn by configured weights, then redrawn until
 * it is one that an open vehicle needs for its next level. applyReward adds parts, or creates the
 * rewarded vehicle or crew, paying soft currency instead when creation returns -1. The shared
 * state is m_generalUser and m_userId; the save methods here replace the cached User, which every
 * getPlayerData caller shares.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserDBHelper : MonoBehaviour
{
    /// <summary>
    /// One generated reward. Which id counts depends on type: partTypeId for the two part types,
    /// vehicleTypeId for VEHICLE and crewTypeId for CREW; qty is used only for parts.
    /// </summary>
    public class RewardData
    {
        /// <summary>
        /// The implicit values run from UNKNOWN 0 to CREW 4, and applySoftCurrencyReward compares
        /// them with the gatcha TypeId, so reordering or inserting members changes which gatcha row
        /// prices a duplicate.
        /// </summary>
        public enum Type
        {
            UNKNOWN = 0,
            COMMON_PARTS,
            SPECIAL_PARTS,
            VEHICLE,
            CREW
        }
        public Type type;
        public int qty;
        public int partTypeId;
        public int crewTypeId;
        public int vehicleTypeId;

        public RewardData(Type type = Type.UNKNOWN, int qty = 0, int partTypeId = 0, int crewTypeId = 0, int vehicleTypeId = 0)
        {
            this.type = type;
            this.partTypeId = partTypeId;
            this.qty = qty;
            this.crewTypeId = crewTypeId;
            this.vehicleTypeId = vehicleTypeId;

            // Logging here calls ToString, which queries the part, vehicle or crew tables, so
            // every construction with a known type does a database lookup.
            Debug.Log(ToString());
        }

        public string ToString()
        {
            // Examples: rank 3 common parts with qty 20 give "COMMON_PARTS:3:20", and a vehicle
            // gives "VEHICLE:<name>:1"; UNKNOWN gives "UNKNOWN:" with no lookup.
            string res = type.ToString() + ":";
            switch (type)
            {
                case Type.COMMON_PARTS:
                case Type.SPECIAL_PARTS:
                    int rank = PartsDBHelper.getPartType(partTypeId).Rank;
                    res += rank.ToString() + ":" + qty.ToString();
                    break;
                case Type.VEHICLE:
                    VehicleUnion vehicleData = GarageDBHelper.getVehicleBasicData(vehicleTypeId);
                    res += vehicleData.Name + ":1";
                    break;
                case Type.CREW:
                    CrewUnion crewData = GarageDBHelper.getCrewBasicData(crewTypeId);
                    res += crewData.Name + ":1";
                    break;
            }
            return res;
        }
    }
    
    /// <summary>
    /// Cached row for m_userId; it is null until the first getPlayerData, then replaced by each
    /// method here that saves the player.
    /// </summary>
    private static User m_generalUser = null;
    static int m_userId;

    public static int userId
    {
        get { return m_userId; }
    }

    /// <summary>
    /// Pays an owned vehicle or crew as the SoftCurrencyPrice of its gatcha row: the reward types
    /// match the gatcha type ids, and rarity n is tier n-1.
    /// </summary>
    private static void applySoftCurrencyReward(RewardData rewardData)
    {
        // Any type other than VEHICLE takes the crew branch, and applyReward calls this only for
        // VEHICLE or CREW. Example: a tier-2 vehicle looks for the gatcha row with TypeId 3 and
        // Rarity 3; if there is no such row, Find returns null and reading the price throws.
        int tier = rewardData.type == RewardData.Type.VEHICLE ? GarageDBHelper.getVehicleBasicData(rewardData.vehicleTypeId).Tier : GarageDBHelper.getCrewBasicData(rewardData.crewTypeId).Tier;
        addSoftCurrency(GatchaDBHelper.getGatchaItemTypes().Find(x => x.TypeId == (int)rewardData.type && x.Rarity == tier + 1).SoftCurrencyPrice);
    }

    /// <summary>
    /// Collects the part ranks that open vehicles below the top level (9) need for their next level
    /// at their own tier. Duplicate ranks collapse in the set.
    /// </summary>
    private static HashSet<int> getRequiredPartRankList(int partSubType)
    {
        HashSet<int> requiredPartRanks = new HashSet<int>();
        List<VehicleUnion> vehicles = GarageDBHelper.getOpenVehiclesData(0, GarageFilter.FilterType.NONE);
        foreach (var v in vehicles)
        {
            if (v.Level > 8)
                continue;
            // Example: a tier-2 vehicle at level 4 reads the level-5, tier-2 row.
            VehicleLevelRequirement vlr = DBProvider.instance<I_LevelProgressionProvider>().getVehicleLevelRequirementForLevelAndTier(v.Level + 1, v.Tier);
            PartRequirementData prd;
            // Subtype 1 reads Part1, subtypes 2 and above read Part2, and 0 or less throws.
            if (partSubType == 1)
                prd = vlr.getPart1RequirementData();
            else if (partSubType > 1) // subType >= 2
                prd = vlr.getPart2RequirementData();
            else throw new UnityException("Unsupported part subtype " + partSubType);
            // The part's Id is a part type id, and only its Rank is kept.
            PartType pt = PartsDBHelper.getPartType(prd.Id);
            requiredPartRanks.Add(pt.Rank);
        }
        return requiredPartRanks;
    }

    /// <summary>
    /// Builds a log string such as "1, 3, " with a trailing separator; an empty set gives an empty
    /// string.
    /// </summary>
    private static string hashsetToStr(HashSet<int> hashset)
    {
        string str = string.Empty;
        foreach(var item in hashset)
        {
            str += item.ToString() + ", ";
        }
        return str;
    }

    //get a random rank; choose just from ranks that the open vehicles need for their next level
    private static int getRandomRank(int[] weights, int partSubType)
    {
        HashSet<int> requiredPartRanks = getRequiredPartRankList(partSubType);

        Debug.Log("Awaliable ranks: " + hashsetToStr(requiredPartRanks));

        // Each weight's index is its rank, and the weight is scaled by 1/100, so weights {0, 50,
        // 30, 20} become {0, 0.5, 0.3, 0.2}. With required ranks {1, 3}, the loop redraws any 2
        // until 1 or 3 comes up. Required ranks {0, 5} are both removed: 0 for its zero weight and
        // 5 for lying past the end.
        float[] floatWeights = System.Array.ConvertAll<int, float>(weights, delegate (int x) { return x / 100.0f; });
        // A rank without weight is never drawn, so it can't end the redraw below.
        requiredPartRanks.RemoveWhere(x => x >= floatWeights.Length || floatWeights[x] <= 0);

        int rank = 0;
        // Redraws until the rank is one that some open vehicle needs, so the weights only bias
        // among required ranks; when no open vehicle needs a drawable one, the first draw stands.
        do
        {
            rank = BumpMathUtils.ChooseRandom(floatWeights);
        } while (requiredPartRanks.Count > 0 && !requiredPartRanks.Contains(rank));
        
        Debug.Log("Random rank: " + rank);

        return rank;
    }

    public static RewardData genCommonPartsReward()
    {
        // Unity's int Random.Range excludes the maximum, so a min of 10 and a max of 20 give 10 to
        // 19.
        int qty = UnityEngine.Random.Range(ConfigDBHelper.CapitalCity_MinCommonPartsQty, ConfigDBHelper.CapitalCity_MaxCommonPartsQty);

        // Part type 1 is both the part type looked up and the subtype that selects Part1
        // requirements.
        int partType = 1;

        int rank = getRandomRank(ConfigDBHelper.CapitalCity_CommonPartsRankChances, partType);

        // findPartType must return a part for this type and rank, or reading Id fails.
        int partTypeId = PartsDBHelper.findPartType(partType, rank).Id;

        return new RewardData(RewardData.Type.COMMON_PARTS, qty, partTypeId);
    }

    public static RewardData genSpecialPartsReward()
    {
        int qty = UnityEngine.Random.Range(ConfigDBHelper.CapitalCity_MinSpecPartsQty, ConfigDBHelper.CapitalCity_MaxSpecPartsQty);

        // Type 2 selects special parts and the Part2 requirements.
        int partType  = 2;

        int rank = getRandomRank(ConfigDBHelper.CapitalCity_SpecPartsRankChances, partType);

        int partTypeId = PartsDBHelper.findPartType(partType, rank).Id;

        return new RewardData(RewardData.Type.SPECIAL_PARTS, qty, partTypeId);
    }

    /// <summary>
    /// Each type is checked in turn and matches at most one branch, and UNKNOWN applies nothing.
    /// isPaid only labels the analytics source of a new vehicle, and qty matters only for parts.
    /// </summary>
    public static void applyReward(RewardData rewardData, bool isPaid = false)
    {
        if (rewardData.type == RewardData.Type.VEHICLE)
        {
            int vehicleId = MapDBHelper.createNewVehicleOfType(rewardData.vehicleTypeId);
            if (vehicleId == -1)// gained vehicle data is the same like activated vehicle data
            {
                applySoftCurrencyReward(rewardData); // gained vehicle will be replaced with soft currency
            }
            else
            {
                GameAnalyticsController.updateUnlockedVehiclesCount();
                string from = string.Empty;
                if (isPaid)
                {
                    from = "purchased_chest";
                }
                else
                {
                    from = "free_chest";
                }
                // The vehicle is read back by its new id so that its name and tier can be logged.
                VehicleUnion vehicle = GarageDBHelper.getVehicleData(userId, vehicleId);

                Dictionary<string, object> eventParams = new Dictionary<string, object>();
                eventParams.Add("vehicle", vehicle.Name);
                eventParams.Add("rarity", vehicle.Tier);
                eventParams.Add("from", from);

                GameAnalyticsController.logEvent(Analytics.GeneralType.VEHICLE_UNLOCKED, Analytics.PartType.ITEM_REWARD, Analytics.EventType.NEW, eventParams);
            }
        }
        if (rewardData.type == RewardData.Type.CREW)
        {
            if (MapDBHelper.createNewCrewOfType(rewardData.crewTypeId) == -1)// gained crew data is the same like activated crew data
            {
                applySoftCurrencyReward(rewardData); // gained crew will be replaced with soft currency
            }
            else
            {
                // A new crew only updates the unlocked count; unlike a new vehicle, it logs no
                // event.
                GameAnalyticsController.updateUnlockedCrewCount();
            }
        }
        if (rewardData.type == RewardData.Type.COMMON_PARTS)
        {
            PartsDBHelper.addParts(m_userId, rewardData.partTypeId, rewardData.qty);
        }
        if (rewardData.type == RewardData.Type.SPECIAL_PARTS)
        {
            PartsDBHelper.addParts(m_userId, rewardData.partTypeId, rewardData.qty);
        }
    }

    /// <summary>
    /// Takes the entry before the last one: "3,7,12," splits into 3, 7, 12 and an empty entry, so
    /// this returns 12. Fewer than two entries, as with "", throws IndexOutOfRangeException, and a
    /// non-number throws FormatException.
    /// </summary>
    public static int getLastVisitedLocation()
    {
        User player = getPlayerData();
        string[] visitedLocs = player.VisitedLocations.Split(',');
        return int.Parse(visitedLocs[visitedLocs.Length - 2]);
    }

    public static Vector2 calcCameraLocation(int locationId)
    {
        Vector2 camPos = new Vector2();

        MapPoint coords = MapDBHelper.findLocation(locationId);

        // The camera sits at the negated map point, so a location at (120, -40) gives (-120, 40).
        camPos = new Vector2(-coords.X, -coords.Y);

        return camPos;
    }

    public static int calcSafetyCargoLimit()
    {
        User player = getPlayerData();
        // Example: a capacity of 150 and a limit of 0.35 give 52.5, which is floored to 52.
        return Mathf.FloorToInt(player.CargoStorageCapacity * player.CargoSafetyLimit);
    }

    #region Public Functions
    /// <summary>
    /// Get user data.
    /// Cache user to not query it every time when info is requested.
    /// Once user data is queried it's cached and next time it gets picked from cache.
    /// To update the cache use updatePlayer function.
    /// </summary>
    public static User getPlayerData()
    {
        if (m_generalUser == null)
        {
            m_generalUser = DBProvider.instance<I_UserDBProvider>().getUserWithId(m_userId);
        }

        return m_generalUser;
    }

    public static void resetLocation()
    {
        // The saved ids and the raised event both carry -1 for location and area.
        User user = getPlayerData();
        user.LocationId = -1;
        user.AreaId = -1;
        updatePlayer(user);
        EventManager.Instance.Raise(new ConvoyPositionChanged(-1, -1));
    }

    public static User getPlayerDataById(int userId)
    {
        // The current player comes from the cache, shared with every other caller; any other user
        // is read fresh on each call and never cached.
        if (userId == m_userId)
            return getPlayerData();

        return DBProvider.instance<I_UserDBProvider>().getUserWithId(userId);
    }

    /// <summary>
    /// Updates user db row with new data.
    /// </summary>
    public static void updatePlayer(User userData)
    {
        // Every save stamps local DateTime.Now in ticks and the current MapDBHelper deltas,
        // whichever user is saved. The cache is replaced only for the current player, and no
        // change event is raised.
        userData.LastCommandTime = System.DateTime.Now.Ticks;
        userData.GasDeltaTime = MapDBHelper.gasDeltaTime;
        userData.PositionDeltaTime = MapDBHelper.positionDeltaTime;

        DBProvider.instance<I_DBProvider>().updateRowValue(userData);
        if (userData.Id == m_userId)
            m_generalUser = userData;
    }

    /// <summary>
    /// Spends the player soft currency if enough is available.
    /// </summary>
    public static bool trySpendPlayerSoftCorrency(int spendValue)
    {
        User player = getPlayerData();
        // Example: a balance of 100 can spend 100, leaving 0, but a spend of 101 returns false and
        // changes nothing. The save goes straight to DBProvider, so unlike updatePlayer it stamps
        // no time or deltas.
        if (player.SoftCurrency >= spendValue)
        {
            GameAnalyticsController.spendSoftCurrency(spendValue);           
            player.SoftCurrency -= spendValue;
            DBProvider.instance<I_DBProvider>().updateRowValue(player);
            m_generalUser = player;
            EventManager.Instance.Raise(new SoftCurrencyChangeEvent(player.SoftCurrency));
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Spends the player hard currency if enough is available.
    /// </summary>
    public static bool trySpendPlayerHardCorrency(int spendValue)
    {
        User player = getPlayerData();
        // Same rule as for soft currency: the spend happens only when the balance covers
        // spendValue, and the hard currency event is raised only on success.
        if (player.HardCurrency >= spendValue)
        {
            GameAnalyticsController.spendHardCurrency(spendValue);
            player.HardCurrency -= spendValue;
            DBProvider.instance<I_DBProvider>().updateRowValue(player);
            m_generalUser = player;
            EventManager.Instance.Raise(new HardCurrencyChangeEvent(player.HardCurrency));
            return true;
        }
        else
        {
            return false;
        }
    }

    public static GameResource getResource(ResourceType type)
    {
        // Reads the row for m_userId and this type fresh from the database on each call.
        return DBProvider.instance<I_UserDBProvider>().getResource(m_userId, (int)type);
    }

    public static Dictionary<ResourceType, int> getResources()
    {
        // Lists AMMO, FOOD and MEDICINES by name, while clearResources and getResourcesSumValue
        // walk every ResourceType value.
        Dictionary<ResourceType, int> resources = new Dictionary<ResourceType, int>();
        resources.Add(ResourceType.AMMO, getResourceValue(ResourceType.AMMO));
        resources.Add(ResourceType.FOOD, getResourceValue(ResourceType.FOOD));
        resources.Add(ResourceType.MEDICINES, getResourceValue(ResourceType.MEDICINES));
        return resources;
    }

    public static void clearResources()
    {
        // Each row is zeroed and saved on its own, and a single storage event is raised after the
        // loop.
        foreach (ResourceType type in System.Enum.GetValues(typeof(ResourceType)))
        {
            GameResource resource = DBProvider.instance<I_UserDBProvider>().getResource(m_userId, (int)type);
            resource.Value = 0;
            DBProvider.instance<I_DBProvider>().updateRowValue(resource);
        }
        EventManager.Instance.Raise(new CargoStorageChanedEvent());
    }

    public static void addResourceValue(ResourceType type, int value)
    {
        GameResource resource = DBProvider.instance<I_UserDBProvider>().getResource(m_userId, (int)type);
        User user = getPlayerData();
        resource.Value += value;

        // Check if exceeded fill up to full storage only 
        int cargoCap = user.CargoStorageCapacity;
        // The change above is not saved yet, so this is the cargo total before the add. Example:
        // capacity 100, current 90 and value 20 give an excess of -10, so the resource grows by 10
        // and cargo ends at 100.
        int currentCargoAmount = getCurrentCargoAmount();
        int excessCargo = cargoCap - (currentCargoAmount + value);
        if (excessCargo < 0)
        {
            resource.Value += excessCargo;
        }

        DBProvider.instance<I_DBProvider>().updateRowValue(resource);
        EventManager.Instance.Raise(new CargoStorageChanedEvent());
    }

    public static int getResourceValue(ResourceType type)
    {
        GameResource resource = DBProvider.instance<I_UserDBProvider>().getResource(m_userId, (int)type);
        return resource.Value;
    }

    public static int getResourcesSumValue()
    {
        int completeResource = 0;
        // Each row is saved back as it was read while its value is summed.
        foreach (ResourceType type in System.Enum.GetValues(typeof(ResourceType)))
        {
            GameResource resource = DBProvider.instance<I_UserDBProvider>().getResource(m_userId, (int)type);
            completeResource += resource.Value;
            DBProvider.instance<I_DBProvider>().updateRowValue(resource);
        }

        return completeResource;
    }

    public static bool spendResource(ResourceType type, int value)
    {
        GameResource resource = DBProvider.instance<I_UserDBProvider>().getResource(m_userId, (int)type);
        // Example: with 5 food, spending 5 leaves 0 and returns true, while spending 6 returns
        // false; the event is raised only on success.
        if (resource.Value < value)
        {
            return false;
        }
        else
        {
            resource.Value -= value;
            DBProvider.instance<I_DBProvider>().updateRowValue(resource);
            EventManager.Instance.Raise(new CargoStorageChanedEvent());
            return true;
        }
    }

    public static int getCurrentCargoAmount()
    {
        // Counts only these three resource types, the same ones getResources lists;
        // addResourceValue checks this total against CargoStorageCapacity.
        return getResourceValue(ResourceType.AMMO) + getResourceValue(ResourceType.FOOD) + getResourceValue(ResourceType.MEDICINES);
    }

    public static void addRankPoints(int rankPoints)
    {
        User user = getPlayerData();
        // Rank points are added without any bound.
        user.RankPoints += rankPoints;
        DBProvider.instance<I_DBProvider>().updateRowValue(user);
        m_generalUser = user;
        EventManager.Instance.Raise(new RankPointsChangeEvent(user.RankPoints));
    }



    public static void addSoftCurrency(int value, bool isFreeCurrency = true)
    {
        User user = getPlayerData();
        // Keeps the balance between 0 and 99,999,999, so 50 plus -80 saves 0. Analytics receives
        // the value as passed, not the clamped change.
        user.SoftCurrency = Mathf.Clamp(user.SoftCurrency + value, 0, 99999999);
        DBProvider.instance<I_DBProvider>().updateRowValue(user);
        m_generalUser = user;
        EventManager.Instance.Raise(new SoftCurrencyChangeEvent(user.SoftCurrency));
        if(isFreeCurrency)
        {
            GameAnalyticsController.addFreeSoftCurrency(value);
        }
        else
        {
            GameAnalyticsController.addPurchasedSoftCurrency(value);
        }
    }

    public static void addPaidSoftCurrency(int value)
    {
        // The gained reason is set before the add, which then logs through the purchased analytics
        // call.
        GameAnalyticsController.gainedReasonType = GameAnalyticsController.GainedReasonType.PAID;
        addSoftCurrency(value, false);
    }

    public static void addHardCurrency(int value, bool isFreeCurrency = true)
    {
        User user = getPlayerData();
        // Unlike soft currency, the hard currency balance is not clamped.
        user.HardCurrency += value;
        DBProvider.instance<I_DBProvider>().updateRowValue(user);
        m_generalUser = user;
        EventManager.Instance.Raise(new HardCurrencyChangeEvent(user.HardCurrency));
        if(isFreeCurrency)
        {
            GameAnalyticsController.addFreeHardCurrency(value);
        }
        else
        {
            GameAnalyticsController.addPurchasedHardCurrency(value);
        }
    }

    /// <summary>
    /// Sets the PURCHASE reason, where the paid soft currency path uses PAID.
    /// </summary>
    public static void addPaidHardCurrency(int value)
    {
        GameAnalyticsController.gainedReasonType = GameAnalyticsController.GainedReasonType.PURCHASE;
        addHardCurrency(value, false);
    }

    public static void addXP(int value)
    {
        User user = getPlayerData();
        // The raw total is saved before leveling, so the added XP is kept even if a later lookup
        // throws.
        user.XP += value;

        DBProvider.instance<I_DBProvider>().updateRowValue(user);
        m_generalUser = user;

        int prelevel = user.XPLevel;
        int level;
        // If a requirement lookup throws (past the last defined level), leveling stops there, rows
        // already saved stay saved, and the levels gained so far are still logged.
        try
        {
            // Example: level 3 with 80 XP plus 150 gives 230. If level 4 needs 200, XP drops to 30
            // at level 4, and the loop stops because 30 is below what level 5 needs. Each level
            // gained saves and raises XPChangeEvent; a gain with no level up raises none.
            while (user.XP >= getRequiredXP(user.XPLevel + 1))
            {
                int newLevel = user.XPLevel + 1;
                user.XP -= getRequiredXP(newLevel);
                user.XPLevel = newLevel;

                DBProvider.instance<I_DBProvider>().updateRowValue(user);
                m_generalUser = user;
                EventManager.Instance.Raise(new XPChangeEvent(user.XP));
            }
            level = user.XPLevel;
        }
        catch (System.Exception)
        {
            level = user.XPLevel;
        }

        // One LEVEL event is logged however many levels were gained.
        if (prelevel < level)
        {
            GameAnalyticsController.logEvent(Analytics.GeneralType.LEVEL, Analytics.PartType.NEW, Analytics.EventType.GAINED);
        }
    }

    public static int getRequiredXP(int levelXP)
    {
        // Returns the XP a level needs, which addXP subtracts from the total on reaching that
        // level.
        return DBProvider.instance<I_UserDBProvider>().getXPLevel(levelXP).RequiredXP;
    }
    #endregion
}
