/*
 * Wraps GUILayout begin and end calls around a caller-supplied action so the layout group closes
 * after the block runs; Vertical falls back to the default style when given null.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class GuiExtensions
{
	public static Action<Action> Horizontal = delegate(Action horizontalBlockActions)
	{
		GUILayout.BeginHorizontal();
		horizontalBlockActions();
		GUILayout.EndHorizontal();
	};

	public static Action<GUIStyle, Action> Vertical = delegate(GUIStyle blockStyle, Action verticalBlockActions)
	{
		if (blockStyle == null)
		{
			GUILayout.BeginVertical();
		}
		else
		{
			GUILayout.BeginVertical(blockStyle);
		}
		verticalBlockActions();
		GUILayout.EndVertical();
	};
}
