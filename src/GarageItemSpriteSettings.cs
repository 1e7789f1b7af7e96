/*
 * Editable asset that maps integer keys (tiers, body types, crew types, gun types) to sprite names
 * or icon prefabs, with each kind kept in its own serializable map. The getters and setters index
 * the maps directly, and clear empties only the gun, crew icon and body icon sprite maps. The two
 * create methods build an icon for a base vehicle or crew by instantiating the mapped prefab, and
 * for vehicles they also hide the gun sprite or set it from the gun-type map.
 */
using UnityEngine;


/// <summary>
/// Сопоставляет в различным типам юнитов в линейке представление этого типа в виде спрайтов.
/// </summary>
[CreateAssetMenu(fileName = "GarageItemSpriteSettings", menuName = "Garage Item Sprite Settings")]
public class GarageItemSpriteSettings : ScriptableObject
{

    /// <summary>
    /// Each map is a concrete non-generic subclass so that Unity can serialize the field.
    /// </summary>
    [System.Serializable]
    private class ItemBGRSprites : SerializableMap<int, string> { }

    [SerializeField]
    private ItemBGRSprites m_itemVehicleBGRSprites = null;

    [SerializeField]
    private ItemBGRSprites m_itemCrewBGRSprites = null;

    [SerializeField]
    private ItemBGRSprites m_itemVehicleBGRSpritesConvoySlots = null;

    [SerializeField]
    private ItemBGRSprites m_itemCrewBGRSpritesConvoySlots = null;



    [System.Serializable]
    private class ItemBodyIconSprites : SerializableMap<int, string> { }

    [SerializeField]
    private ItemBodyIconSprites m_itemBodyIconSprites = null;

    [System.Serializable]
    private class ItemBodyIconPrefabs : SerializableMap<int, GameObject> { }

    [SerializeField]
    private ItemBodyIconPrefabs m_itemBodyIconPrefabs = null;




    [System.Serializable]
    private class ItemCrewIconSprites : SerializableMap<int, string> { }

    [SerializeField]
    private ItemCrewIconSprites m_itemCrewIconSprites = null;

    [System.Serializable]
    private class ItemCrewIconPrefabs : SerializableMap<int, GameObject> { }

    [SerializeField]
    private ItemCrewIconPrefabs m_itemCrewIconPrefabs = null;



    [System.Serializable]
    private class GunIconSprites : SerializableMap<int, string> { }

    [SerializeField]
    private GunIconSprites m_gunIconSprites = null;

    /// <summary>
    /// The ConvoySlots variants read separate maps, so convoy slots can use different backgrounds
    /// for the same tier.
    /// </summary>
    public string getVehicleTierBGRSprite(int tierType)
    {
        return m_itemVehicleBGRSprites[tierType];
    }

    public string getCrewTierBGRSprite(int tierType)
    {
        return m_itemCrewBGRSprites[tierType];
    }

    public string getVehicleTierBGRSpriteConvoySlots(int tierType)
    {
        return m_itemVehicleBGRSpritesConvoySlots[tierType];
    }

    public string getCrewTierBGRSpriteConvoySlots(int tierType)
    {
        return m_itemCrewBGRSpritesConvoySlots[tierType];
    }



    public string getIconBodySprite(int unitType)
    {
        return m_itemBodyIconSprites[unitType];
    }

    public GameObject getIconBodyPrefab(int unitType)
    {
        return m_itemBodyIconPrefabs[unitType];
    }

    public string getIconCrewSprite(int crewType)
    {
        return m_itemCrewIconSprites[crewType];
    }

    public GameObject getIconCrewPrefab(int crewType)
    {
        return m_itemCrewIconPrefabs[crewType];
    }

    public string getGunIconSprite(int gunType)
    {
        return m_gunIconSprites[gunType];
    }

    //Setters
    public void setBGRSprite(int tierType, string spriteName, bool isCrew)
    {
        // isCrew picks the crew map, and otherwise the vehicle map is written.
        if (isCrew)
        {
            m_itemCrewBGRSprites[tierType] = spriteName;
        }
        else
        {
            m_itemVehicleBGRSprites[tierType] = spriteName;
        }
    }

    public void setBGRSpriteConvoySlot(int tierType, string spriteName, bool isCrew)
    {
        if (isCrew)
        {
            m_itemCrewBGRSpritesConvoySlots[tierType] = spriteName;
        }
        else
        {
            m_itemVehicleBGRSpritesConvoySlots[tierType] = spriteName;
        }
    }

    public void setIconBodySprite(int unitType, string spriteName)
    {
        m_itemBodyIconSprites[unitType] = spriteName;
    }

    public void setIconBodyPrefab(int unitType, GameObject prefab)
    {
        m_itemBodyIconPrefabs[unitType] = prefab;
    }

    public void setIconCrewSprite(int crewType, string spriteName)
    {
        m_itemCrewIconSprites[crewType] = spriteName;
    }

    public void setIconCrewPrefab(int crewType, GameObject prefab)
    {
        m_itemCrewIconPrefabs[crewType] = prefab;
    }

    public void setGunIconSprite(int gunType, string spriteName)
    {
        m_gunIconSprites[gunType] = spriteName;
    }



    /// <summary>
    /// The prefab maps and the four BGR maps keep their entries.
    /// </summary>
    public void clear()
    {
        m_gunIconSprites.clear();
        m_itemCrewIconSprites.clear();
        m_itemBodyIconSprites.clear();
    }
    //############################################################################################################################
    //функция получения преставления базового типа машины из иконок

    public GameObject createBasicVehicleRepresentation(int basicVehicleId)
	{

		// The vehicle's base body type picks the prefab, and its gun type picks the gun sprite.
		VehicleUnion vehicle = GarageDBHelper.getVehicleBasicData(basicVehicleId);
		int vehicleBodyType = vehicle.BasicBodyId;

		GameObject bodyGO = getIconBodyPrefab(vehicleBodyType);

		// The prefab must carry a UnitIconGunSpriteRef component, because the gun sprite is
		// reached through it.
		GameObject iconGO = GameObject.Instantiate(bodyGO) as GameObject ;

		// The copy has no parent, so this also places it at the world origin.
		iconGO.transform.localPosition = Vector3.zero;
        
		tk2dSprite cartSprite = iconGO.GetComponent<UnitIconGunSpriteRef>().gunSprite;
		int gunType = vehicle.GunTypeId;
		// Gun type 0 hides the gun sprite; for example, gun type 3 shows it using the sprite name
		// stored under key 3.
		if(gunType == 0)
		{
			cartSprite.gameObject.SetActive(false);
		}
		else
		{
			cartSprite.gameObject.SetActive(true);
			cartSprite.SetSprite(getGunIconSprite(gunType));
		}

		return iconGO;
	}

	public GameObject createCrewTypeRepresentation(int basicCrewId)
	{
		CrewUnion crew_ = GarageDBHelper.getCrewBasicData(basicCrewId);
		
		// The crew prefab is looked up by the basic crew id itself.
		GameObject iconGO = GameObject.Instantiate(getIconCrewPrefab(basicCrewId)) as GameObject;
		iconGO.transform.localPosition = Vector3.zero;

		return iconGO;
	}
	//############################################################################################################################
}
