using UnityEngine;

/// <summary>
/// Marks the convoy's object on the map; its transform is where the convoy stands.
/// </summary>
public class ConvoyMapPosController : MonoBehaviour
{
}
