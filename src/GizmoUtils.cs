using UnityEngine;

/// <summary>
/// Bounds helpers for laying out objects.
/// </summary>
public static class GizmoUtils
{
    /// <summary>
    /// Bounds that start at the object's position with zero size and grow to cover every renderer
    /// of the object and its children.
    /// </summary>
    public static Bounds GetMaxBounds(GameObject go)
    {
        Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
        {
            bounds.Encapsulate(r.bounds);
        }
        return bounds;
    }
}
