// Stand-in for Brainiac (behaviour-tree library): BTAsset (a tree asset) and AIAgent (keeps its tree; no tree runs).
using UnityEngine;

namespace Brainiac
{
    /// <summary>A behaviour tree asset (loaded with Resources.Load).</summary>
    public class BTAsset : ScriptableObject
    {
    }

    /// <summary>Holds the behaviour tree it was given; the tree is never run here.</summary>
    public class AIAgent : MonoBehaviour
    {
        [SerializeField]
        private BTAsset m_behaviourTree;

        public BTAsset behaviourTree
        {
            get { return m_behaviourTree; }
        }

        public void setBehaviourTree(BTAsset tree)
        {
            m_behaviourTree = tree;
        }
    }
}
