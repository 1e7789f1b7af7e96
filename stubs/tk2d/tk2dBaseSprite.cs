// Stand-in for 2D Toolkit (tk2d): sprites. They keep sprite name, colour and scale; nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite's definition; only its name is known here.
/// </summary>
public class tk2dSpriteDefinition
{
    public string name;
}

/// <summary>
/// Base of tk2d sprites. SetSprite keeps the name; GetBounds returns 1 x 1 around the origin times
/// scale.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    private string m_spriteName;

    [SerializeField]
    private Color _color = Color.white;

    [SerializeField]
    private Vector3 _scale = Vector3.one;

    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    /// <summary>The definition of the sprite last set by name.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get { return new tk2dSpriteDefinition { name = m_spriteName }; }
    }

    public void SetSprite(string spriteName)
    {
        m_spriteName = spriteName;
    }

    public void Build()
    {
    }

    /// <summary>Local bounds of the sprite, scaled by scale.</summary>
    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(_scale.x), Mathf.Abs(_scale.y), 0f));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A nine-sliced sprite; keeps its dimensions.</summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField]
    private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
}
