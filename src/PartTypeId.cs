/*
 * Part identifiers: NOT_DEFINED is 0 and the default, then three ranks each of four part kinds,
 * numbered 1 to 12.
 */
using UnityEngine;

[SerializeField]
public enum PartTypeId
{
  NOT_DEFINED,
  BOLT_1,
  BOLT_2,
  BOLT_3,
  SPRING_1,
  SPRING_2,
  SPRING_3,
  PISTON_1,
  PISTON_2,
  PISTON_3,
  ENGINE_1,
  ENGINE_2,
  ENGINE_3,
}
