using UnityEngine;

/// <summary>
/// Serializable pairing of a gun prefab with its description.
/// </summary>
[System.Serializable]
public class Gun {
	
	[SerializeField]
	public GameObject gunPrefab ;
	
	[SerializeField]
	public string gunDescription ;
	
    /// <summary>
    /// get visual prefab
    /// </summary>
    /// <returns>Object of UnityEngine.GameObject</returns>
    public GameObject getGunPrefab() {
		return gunPrefab;
	}

    /// <summary>
    /// get Description
    /// </summary>
    /// <returns>The gun description.</returns>
    public string getGunDescription() {
		return gunDescription ;
	}
}
