using UnityEngine;

/// <summary>
/// A text row of the garage scroll, a title between rows of cells.
/// </summary>
public class GarageScrollTextRow : MonoBehaviour
{
    [SerializeField]
    private tk2dUILayout m_rowLayout;

    [SerializeField]
    private tk2dTextMesh m_titleText;

    public tk2dUILayout getRowLayuout()
    {
        return m_rowLayout;
    }
}
