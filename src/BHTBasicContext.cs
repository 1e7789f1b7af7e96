using UnityEngine;

/// <summary>
/// The behaviour-tree context of a unit that has an AI agent.
/// </summary>
public class BHTBasicContext : MonoBehaviour
{
}
