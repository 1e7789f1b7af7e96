using UnityEngine;

/// <summary>
/// Serializable pairing of a body prefab with its description.
/// </summary>
[System.Serializable]
public class Body {

	[SerializeField]
	public GameObject bodyPrefab ;
	
	[SerializeField]
	public string bodyDescription ;

	/// <summary>
	/// get visual prefab
	/// </summary>
	/// <returns>Object of UnityEngine.GameObject</returns>
	public GameObject getUnitPrefab() {
		return bodyPrefab;
	}

	/// <summary>
	/// get Description
	/// </summary>
	/// <returns>The unit description.</returns>
	public string getUnitDescription() {
		return bodyDescription ;
	}
}
