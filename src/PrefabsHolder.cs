/*
 * ScriptableObject asset holding three serialized int-keyed maps of body, gun and crew prefab
 * entries. The get methods read an entry by type id, the setup methods write one, and clear
 * empties all three maps.
 */
using System;
using UnityEngine;


[CreateAssetMenu( fileName="PrefabsHolder", menuName="Prefabs Holder" )]
public class PrefabsHolder : ScriptableObject 
{
	[System.Serializable]
	class Bodys: SerializableMap<int, Body> {}
	[SerializeField]
	private Bodys bodys ;

	[System.Serializable]
	class Guns: SerializableMap<int, Gun> {}
	[SerializeField]
	private Guns guns ;

	[System.Serializable]
	class Crews: SerializableMap<int, CrewPrefabType> {}
	[SerializeField]
	private Crews crews ;


	public Body getUnit(int bodyTypeId)
	{
		return bodys[bodyTypeId];
	}
		
	public Gun getGun(int gunTypeId)
	{
		return guns[gunTypeId];
	}

	public CrewPrefabType getCrew(int crewTypeId)
	{
		return crews[crewTypeId];
	}
	

	public void setupUnitVisualPrefab(int bodyTypeId, Body visualPrefab)
	{
		bodys[bodyTypeId] = visualPrefab;
	}

	public void setupGunVisualPrefab(int gunTypeId, Gun visualPrefab)
	{
		guns[gunTypeId] = visualPrefab;
	}

	public void setupCrewVisualPrefab(int crewTypeId, CrewPrefabType visualPrefab)
	{
		crews[crewTypeId] = visualPrefab;
	}



	/// <summary>
	/// Empties crews, guns and bodies in that order.
	/// </summary>
	public void clear()
	{
		crews.clear();
		guns.clear();
		bodys.clear();
	}

}
