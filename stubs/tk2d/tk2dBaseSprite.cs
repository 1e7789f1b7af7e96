// Stand-in for 2D Toolkit (tk2d): sprites. They keep sprite name / id, colour, scale and bounds; nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite's definition; only its name is known here.
/// </summary>
public class tk2dSpriteDefinition
{
    public string name;
}

/// <summary>
/// Base of tk2d sprites. SetSprite keeps the name (or id) and always succeeds; GetBounds returns the
/// kept local bounds (1 x 1 around the origin until setBounds) times scale.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    private string m_spriteName;

    [SerializeField]
    private int _spriteId;

    [SerializeField]
    private Color _color = Color.white;

    [SerializeField]
    private Vector3 _scale = Vector3.one;

    [SerializeField]
    private Bounds m_localBounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
    public int spriteId { get { return _spriteId; } set { _spriteId = value; } }

    /// <summary>The definition of the sprite last set by name.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get { return new tk2dSpriteDefinition { name = m_spriteName }; }
    }

    public bool SetSprite(string spriteName)
    {
        m_spriteName = spriteName;
        return true;
    }

    public bool SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
        return true;
    }

    public virtual void Build()
    {
    }

    public void ForceBuild()
    {
        Build();
    }

    /// <summary>Local bounds of the sprite, scaled by scale.</summary>
    public Bounds GetBounds()
    {
        Vector3 s = _scale;
        Vector3 size = Vector3.Scale(m_localBounds.size, s);
        return new Bounds(Vector3.Scale(m_localBounds.center, s), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
    }

    /// <summary>Stand-in only: sets the unscaled local bounds that GetBounds reports.</summary>
    public void setBounds(Bounds localBounds)
    {
        m_localBounds = localBounds;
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
