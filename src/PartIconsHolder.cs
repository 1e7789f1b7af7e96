/*
 * ScriptableObject asset that maps each PartTypeId to its PartTypeIcons, read through getIcons.
 */
using System;
using UnityEngine;


[CreateAssetMenu(fileName = "PartIconsHolder", menuName = "Part Icons Holder")]
public class PartIconsHolder : ScriptableObject
{
	[System.Serializable]
	class PartTypesIconMap : TypedMap<PartTypeId, PartTypeIcons> { }
	[SerializeField]
	private PartTypesIconMap partTypesIconMap;

	public PartTypeIcons getIcons(PartTypeId partTypeId) 
	{
		return partTypesIconMap[partTypeId];
	}
}
