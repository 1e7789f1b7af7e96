/*
 * Unity asset holding an array of T records plus two serialized name strings hidden from the
 * Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseScriptableObject<T> : ScriptableObject
{
	public T[] dataArray;
	
	[SerializeField,HideInInspector]
	public string SheetName = string.Empty;
	
	[HideInInspector, SerializeField]
	public string WorksheetName = string.Empty;
	
	public BaseScriptableObject()
	{
	}

	private void OnEnable()
	{
		// Replaces a null array with an empty one, so code reading dataArray can iterate without a
		// null check.
		if( this.dataArray == null )
		{
			this.dataArray = new T[0];
		}
	}
}
