using UnityEngine;

/// <summary>
/// Runs in edit mode so a point can be marked as a blockade in the editor; holds the blockade's
/// row (toll and text).
/// </summary>
[ExecuteInEditMode]
public class BlockadeParams : MonoBehaviour {

    [SerializeField]
    private Blockade m_blockade;

    public Blockade blockade
    {
        get { return m_blockade; }
        set { m_blockade = value; }
    }
}
