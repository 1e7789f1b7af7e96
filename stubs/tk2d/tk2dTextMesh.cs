// Stand-in for 2D Toolkit (tk2d): tk2dTextMesh. It keeps text, colour and scale; nothing is drawn.
using UnityEngine;

/// <summary>
/// A text label. Commit and ForceBuild do nothing here.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField]
    private string _text = "";

    [SerializeField]
    private Color _color = Color.white;

    [SerializeField]
    private Vector3 _scale = Vector3.one;

    public string text { get { return _text; } set { _text = value; } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    public void Commit()
    {
    }

    public void ForceBuild()
    {
    }
}
