using UnityEngine;

/// <summary>
/// Marks the gun sprite of a unit icon prefab, so the icon can show the unit's gun.
/// </summary>
public class UnitIconGunSpriteRef : MonoBehaviour
{
    public tk2dSprite gunSprite;
}
