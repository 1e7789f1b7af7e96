/*
 * On start, spawns a copy of the assigned prefab under this object at its local origin. It then
 * applies each serialized config entry by finding a component by type name in that copy and
 * setting one of its public fields through reflection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public class PrefabSlot : MonoBehaviour
{
    [SerializeField]
    private GameObject m_prefab;

    [SerializeField]
    private List<PrefabConfig> prefabConfigList;
    // Use this for initialization
    void Start()
    {
        var prefab = Instantiate<GameObject>(m_prefab, transform);
        prefab.transform.localPosition = Vector3.zero;
        foreach (var config in prefabConfigList)
        {
            var type = Type.GetType(config.componentName);
            var component = prefab.GetComponentInChildren(type);
            var field = component.GetType().GetField(config.fieldName);
            if (field != null)
            {
                // A non-empty stringValue wins, then a non-null objectValue; otherwise intValue is
                // written, including its default of zero.
                if (config.stringValue != string.Empty)
                {
                    field.SetValue(component, config.stringValue);
                }
                else if (config.objectValue != null)
                {
                    field.SetValue(component, config.objectValue);
                }
                else
                {
                    field.SetValue(component, config.intValue);
                }
            }
        }
    }

    /// <summary>
    /// One field override, whose componentName is resolved with Type.GetType.
    /// </summary>
    [Serializable]
    private struct PrefabConfig
    {
        public string componentName;
        public string fieldName;
        public string stringValue;
        public GameObject objectValue;
        public int intValue;
    }
}
