// Stand-in for 2D Toolkit (tk2d): UI layouts. They keep their bounds and layout items; nothing is arranged.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of a layout container: the laid-out object and its layout.
/// </summary>
[Serializable]
public class tk2dUILayoutItem
{
    public tk2dUILayout layout;
    public GameObject gameObj;

    public static tk2dUILayoutItem FixedSizeLayoutItem()
    {
        return new tk2dUILayoutItem();
    }
}

/// <summary>
/// A box given by bMin / bMax in the object's local space. SetBounds takes world points.
/// </summary>
public class tk2dUILayout : MonoBehaviour
{
    public Vector3 bMin = Vector3.zero;
    public Vector3 bMax = Vector3.zero;
    public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

    public Vector3 GetMinBounds()
    {
        return Vector3.Min(bMin, bMax);
    }

    public Vector3 GetMaxBounds()
    {
        return Vector3.Max(bMin, bMax);
    }

    public void SetBounds(Vector3 pMin, Vector3 pMax)
    {
        bMin = transform.InverseTransformPoint(pMin);
        bMax = transform.InverseTransformPoint(pMax);
    }

    public void Refresh()
    {
    }
}

/// <summary>
/// A layout holding other layouts: AddLayout puts the layout's object under this one.
/// </summary>
public class tk2dUILayoutContainer : tk2dUILayout
{
    public void AddLayout(tk2dUILayout layout, tk2dUILayoutItem item)
    {
        item.gameObj = layout.gameObject;
        item.layout = layout;
        layoutItems.Add(item);
        layout.transform.parent = transform;
    }

    public void RemoveLayout(tk2dUILayout layout)
    {
        layoutItems.RemoveAll(i => ReferenceEquals(i.layout, layout));
    }
}

/// <summary>A container that sizes its items in a row or column (not computed here).</summary>
public class tk2dUILayoutContainerSizer : tk2dUILayoutContainer
{
}
