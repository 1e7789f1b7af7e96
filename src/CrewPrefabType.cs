using UnityEngine;

/// <summary>
/// Serializable pairing of a crew prefab with its description.
/// </summary>
[System.Serializable]
public class CrewPrefabType {
	
	[SerializeField]
	public GameObject prefab ;
	
	[SerializeField]
	public string description ;
	
    /// <summary>
    /// get visual prefab
    /// </summary>
    /// <returns>Object of UnityEngine.GameObject</returns>
    public GameObject getPrefab() {
        return prefab;
    }

    /// <summary>
    /// get Description
    /// </summary>
    /// <returns>The crew description.</returns>
    public string getDescription() {
        return description ;
    }
}
