/*
 * Holds the parts of one stat row: icon, name, current-value text and increase text, plus their
 * layouts. forceBuild resizes those layouts to fit the text after it has been set.
 */
using UnityEngine;

public class ParameterVisual : MonoBehaviour
{
	public tk2dSprite parametrIcon;
	public tk2dTextMesh parametrName;
	public tk2dTextMesh oldValue;
	public tk2dTextMesh plusValue;
	public Animation animationComponent;

	public tk2dUILayoutContainerSizer paramsValueLayout;
	public tk2dUILayout oldValueLayout;
	public tk2dUILayout plusValueLayout;

	public ParameterVisual ()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Text meshes are rebuilt first so their bounds match the new text. The two value layouts are
	/// fitted next, and the outer container last, because its bounds are measured over the children
	/// that were just fitted.
	/// </summary>
	public void forceBuild ()
	{
		oldValue.ForceBuild ();
		plusValue.ForceBuild ();
		Bounds oldBounds = GizmoUtils.GetMaxBounds (oldValue.gameObject);
		oldValueLayout.SetBounds (oldBounds.min, oldBounds.max);
		Bounds plusBounds = GizmoUtils.GetMaxBounds (plusValue.gameObject);
		plusValueLayout.SetBounds (plusBounds.min, plusBounds.max);
		Bounds allBounds = GizmoUtils.GetMaxBounds (paramsValueLayout.gameObject);
		paramsValueLayout.SetBounds (allBounds.min, allBounds.max);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
