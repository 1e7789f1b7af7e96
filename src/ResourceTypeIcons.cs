/*
 * Serializable struct holding a single icon name string, smallIconName.
 */
using System;
using UnityEngine;

[Serializable]
public struct ResourceTypeIcons
{
  [SerializeField]
  public string smallIconName;
}
