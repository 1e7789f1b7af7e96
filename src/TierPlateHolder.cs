using UnityEngine;

/// <summary>
/// References to a tier plate's sprite and texts; it holds no logic.
/// </summary>
public class TierPlateHolder : MonoBehaviour
{
	public tk2dSprite tierPlate;
	public tk2dTextMesh nameText;
	public tk2dTextMesh levelText;
	public tk2dTextMesh rarityText;

	public TierPlateHolder ()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
