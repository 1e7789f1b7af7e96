/*
 * Holds a map location's black-market data on its point's GameObject: the resource types it
 * requires and the one it sells. The editor parser, the editor loader and the runtime creator read
 * and write these fields.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BlackMarketParams : MonoBehaviour {

    [SerializeField]
    private List<ResourceType> m_requirements;
    [SerializeField]
    private ResourceType m_resourceForSale;

    public List<ResourceType> requirements
    {
        get { return m_requirements; }
        set { m_requirements = value; }
    }

    public ResourceType resourceForSale
    {
        get { return m_resourceForSale; }
        set { m_resourceForSale = value; }
    }

}
