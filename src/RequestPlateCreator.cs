/*
 * Creates requirement plates by cloning a configured prefab and returns each clone's layout so
 * that a holder can arrange it.
 */
using UnityEngine;

public class RequestPlateCreator : MonoBehaviour
{
	[SerializeField]
	private	UpgradeRequestPlate m_upgradeRequestPlate;

	public RequestPlateCreator ()
	{
	}
	public tk2dUILayout createUpgradeRequestPlate (PartType partType, int currentCount, int needCount)
	{
		// Each call makes a new instance, which the caller must add to a holder or destroy.
		UpgradeRequestPlate plate = GameObject.Instantiate (m_upgradeRequestPlate);
		plate.setup (partType, currentCount, needCount);
		return plate.gameObject.GetComponent<tk2dUILayout>(); 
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
