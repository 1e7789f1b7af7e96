using UnityEngine;

/// <summary>
/// Centres the tk2dUILayout on the same object around the object's position: the layout's bounds
/// and its children move so the bounds' centre lies on the object.
/// </summary>
[RequireComponent(typeof(tk2dUILayout))]
public class tk2dUICenterLayout : MonoBehaviour
{
    public void setupCoordCenter()
    {
        tk2dUILayout layout = GetComponent<tk2dUILayout>();
        Vector3 min = layout.GetMinBounds();
        Vector3 max = layout.GetMaxBounds();
        Vector3 center = (min + max) * 0.5f;
        Vector3 offset = new Vector3(transform.position.x - center.x, transform.position.y - center.y, 0f);

        foreach (Transform child in transform)
        {
            child.position = child.position + offset;
        }
        layout.SetBounds(min + offset, max + offset);
    }
}
