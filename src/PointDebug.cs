/*
 * Editor helper for a map point. Every frame it writes a label with the location's name, hostility
 * and tags to a child text mesh, and renames the GameObject after the location. It also assigns a
 * random id when the point has id -1 or, on Start, shares its id with another point.
 */
using UnityEngine;

[RequireComponent(typeof(PointController))]
[ExecuteInEditMode]
public class PointDebug : MonoBehaviour
{
    private tk2dTextMesh m_textMesh;
    /// <summary>
    /// Set in the inspector. updateText reads the location name from this field, not from
    /// GetComponent.
    /// </summary>
    [SerializeField] PointController m_pointController;
	void Awake ()
    {
        m_textMesh = GetComponentInChildren<tk2dTextMesh>();
	}
	
	void Start () 
    {
        //check if id is unique, if it isn't then set id for point
        var pointController = GetComponent<PointController>();
        // Checks this point's id against every active PointController in the scene.
        var points = FindObjectsOfType<PointController>();
        foreach (var point in points)
        {
            if (point.id == pointController.id && point.gameObject != this.gameObject)
            {
                // Random.Range with integers excludes the maximum, so the new id falls between 1
                // and 999999.
                pointController.id = Random.Range(1, 1000000);
            }
        }
    }

    void updateId()
    {
        var pointController = GetComponent<PointController>();
        if (pointController.id == -1)
        {
            pointController.id = Random.Range(1, 1000000);
        }
        updateText();
    }

    void Update()
    {
        // Forces the point's scale back to one each frame, in edit mode as well.
        transform.localScale = Vector3.one;
        var pointController = GetComponent<PointController>();

        // Rebuilds the whole label each frame: the name, then hostility, then one line for each
        // tag component present. For example, a capital that also has a gas station shows both
        // tags.
        m_textMesh.text = string.Empty;
        m_textMesh.text += pointController.locationName + '\n';
		m_textMesh.text += "Hostility: " + pointController.hostility + '\n';
        if (GetComponent<CapitalCityParams>() != null)
        {
            m_textMesh.text += "[Capital]\n";
        }
        if (GetComponent<GasStationParams>() != null)
        {
            m_textMesh.text += "[Gas station]\n";
        }
        if (GetComponent<BlackMarketParams>() != null)
        {
            m_textMesh.text += "[Black market]\n";
        }
        updateText();
        // Runs after updateText, and updateId calls updateText again, so a newly generated id
        // never leaves a stale name.
        updateId();
    }

    void updateText()
    {
        // An empty location name gives the name "Point (Unknown)".
        if (m_pointController.locationName.Length > 0)
        {
            name = ("Point (" + m_pointController.locationName + ")");
        }
        else
        {
            name = "Point (Unknown)";
        }
       
    }

}
