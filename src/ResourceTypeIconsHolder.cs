/*
 * ScriptableObject asset that maps each ResourceType to its ResourceTypeIcons. GetSmallIcon
 * returns only the small icon's name as a string.
 */
using System;
using UnityEngine;


[CreateAssetMenu(fileName = "ResourceTypeIconsHolder", menuName = "Resource Type Icons Holder")]
public class ResourceTypeIconsHolder : ScriptableObject
{
	[System.Serializable]
	class ResourceTypeIconsList : TypedMap<ResourceType, ResourceTypeIcons> { }
	[SerializeField]
	private ResourceTypeIconsList resourceIcons;

	public string GetSmallIcon(ResourceType type)
	{
		return resourceIcons[type].smallIconName;
	}
}
