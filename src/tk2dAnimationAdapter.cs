/*
 * Lets animations drive a tk2d sprite's or text mesh's color and scale through plain public
 * fields. Start copies the current values into the fields, and LateUpdate writes any changes back,
 * also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
	tk2dBaseSprite sprite;
	tk2dTextMesh textMesh;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	
	public Color textColor = Color.white;
	public Vector3 textScale = Vector3.one;
	
	void Start()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		textMesh = GetComponent<tk2dTextMesh>();
		if (sprite != null)
		{
			color = sprite.color;
			scale = sprite.scale;
		}
		if (textMesh != null)
		{
			textColor = textMesh.color;
			textScale = textMesh.scale;
		}
	}
	
	void LateUpdate()
	{
		DoUpdate();
	}
	
	void DoUpdate()
	{
		if (sprite != null)
		{
			// Rebuilds only when a value differs, so unchanged frames skip the mesh rebuild.
			if (sprite.color != color || sprite.scale != scale)
			{
				sprite.color = color;
				sprite.scale = scale;
				sprite.Build();
			}
		}
		if (textMesh != null)
		{
			if (textMesh.color != textColor || textMesh.scale != textScale)
			{
				textMesh.color = textColor;
				textMesh.scale = textScale;
				textMesh.Commit();
			}
		}
	}
}
