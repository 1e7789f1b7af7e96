/*
 * Keeps each sprite's own colour while it is shown gray, so the reset can restore it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its sprites in gray scale (for locked items) and back in their own colours.
/// </summary>
public class GrayScaleObjects : MonoBehaviour
{
    [SerializeField]
    private List<tk2dBaseSprite> m_sprites = new List<tk2dBaseSprite>();

    private Dictionary<tk2dBaseSprite, Color> m_originalColors = new Dictionary<tk2dBaseSprite, Color>();

    public void setupGrayScale()
    {
        foreach (tk2dBaseSprite sprite in m_sprites)
        {
            // The colour is saved only once, so calling setup twice still grays from the original
            // colour, not from the gray.
            if (!m_originalColors.ContainsKey(sprite))
            {
                m_originalColors[sprite] = sprite.color;
            }
            Color c = m_originalColors[sprite];
            // Weighted luminance: a pure red sprite (1,0,0) turns into gray 0.299, and alpha is
            // kept.
            float gray = c.r * 0.299f + c.g * 0.587f + c.b * 0.114f;
            sprite.color = new Color(gray, gray, gray, c.a);
        }
    }

    public void resetGaryScale()
    {
        foreach (KeyValuePair<tk2dBaseSprite, Color> pair in m_originalColors)
        {
            pair.Key.color = pair.Value;
        }
        // Clearing the saved colours lets the next setup save the colours the sprites have at that
        // time.
        m_originalColors.Clear();
    }
}
