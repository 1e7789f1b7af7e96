using UnityEngine;

/// <summary>
/// The capital city's picture on an area icon.
/// </summary>
public class CapitalCityVisualization : MonoBehaviour
{
}
