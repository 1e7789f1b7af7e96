/*
 * Resource kinds numbered from 1, so no member matches 0, the default value.
 */
using UnityEngine;

[SerializeField]
public enum ResourceType
{
  AMMO = 1,
  FOOD = 2,
  MEDICINES = 3,
}
