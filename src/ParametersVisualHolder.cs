/*
 * Holds the popup's parameter cells as an index-ordered list filled in the inspector; callers
 * parent parameter visuals under getRootCellForIndex and remove them again with clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParametersVisualHolder : MonoBehaviour
{
	[SerializeField]
	private tk2dUILayoutContainerSizer m_paramsBasicLayout;

	[SerializeField]
	private tk2dUILayoutContainerSizer m_paramsRow1Layout;

	[SerializeField]
	private tk2dUILayoutContainerSizer m_paramsRow2Layout;

	[SerializeField]
	private tk2dUILayoutContainerSizer m_paramsRow3Layout;

	[SerializeField]
	private List<GameObject> m_paramCellsList = new List<GameObject>();

	private void Start()
	{
	}

	private void Update()
	{
	}

	public GameObject getRootCellForIndex(int index)
	{
		return m_paramCellsList[index];
	}

	public void clear()
	{
		foreach (GameObject item in m_paramCellsList)
		{
			// Only the first ParameterVisual found under each cell is removed, and Unity's Destroy
			// takes effect after the current frame's update.
			ParameterVisual componentInChildren = item.GetComponentInChildren<ParameterVisual>();
			if (componentInChildren != null)
			{
				UnityEngine.Object.Destroy(componentInChildren.gameObject);
			}
		}
	}
}
