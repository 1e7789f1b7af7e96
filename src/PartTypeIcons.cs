/*
 * Serializable struct holding two menu icon name strings; public fields of such a struct are
 * serialized by Unity even without SerializeField.
 */
using System;
using UnityEngine;

[Serializable]
public struct PartTypeIcons
{
  [SerializeField]
  public string menuIconName;
  [SerializeField]
  public string menuIconBg;
}
