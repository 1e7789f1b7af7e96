/*
 * Once at Start, stretches this sprite to fill the main tk2d camera's screen extents, scaling each
 * axis separately, then enlarges it by a further 10%.
 */
using UnityEngine;

public class BgCameraScaler : MonoBehaviour
{
    void Start()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        Vector2 screenSize = Camera.main.GetComponent<tk2dCamera>().ScreenExtents.size;
        Vector3 spriteSize = sprite.GetBounds().size;
        Vector3 scaling = new Vector3(screenSize.x / spriteSize.x, screenSize.y / spriteSize.y) * 1.1f;
        transform.localScale = scaling;
    }
}
