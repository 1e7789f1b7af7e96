/*
 * Toggle button for one garage filter category. A click flips its state, which swaps the active
 * and inactive graphics, and then reports to the garage controller. While enabled, it listens to
 * the controller's onChangeFilterEvent and switches itself off when another filter becomes
 * current.
 */
using UnityEngine;

/// <summary>
/// Это класс для кнопочек фильтра
/// </summary>
public class GarageFilter : MonoBehaviour {
    
    public enum FilterType{
        LITE,
        HEAVY,
        MEDIUM,
        /// <summary>
        /// The controller uses NONE when no filter is applied.
        /// </summary>
        NONE,
		CREW
    }

    [SerializeField]
    private BaseGarageController m_garageController = null;
    
    [SerializeField]
    private FilterType m_filterType = FilterType.NONE;

    [SerializeField]
    private GameObject m_activeStateGraphic = null;

    [SerializeField]
    private GameObject m_noActiveStateGraphic = null;

    

    private bool m_state = false;

    // Use this for initialization
    void Start () 
    {
        
    }
    
    // Update is called once per frame
    void Update () 
    {
	
	}

    

    /// <summary>
    /// Возвращает тип
    /// </summary>
    /// <returns></returns>
    public FilterType getFilterType()
    {
        return m_filterType;
    }

    public bool state
    {
        get 
        {
            return m_state;
        }
        set
        {
            m_state = value;
            updateVisual();
        }
    }

    private void updateVisual()
    {
        m_activeStateGraphic.SetActive(state);
        m_noActiveStateGraphic.SetActive(!state);
    }


    void OnEnable()
    {
        // Removing before adding keeps a single subscription even if OnEnable runs more than once.
        m_garageController.onChangeFilterEvent -= onSomeFilterClickReaction;
        m_garageController.onChangeFilterEvent += onSomeFilterClickReaction;
    }
    void OnDisable()
    {
        m_garageController.onChangeFilterEvent -= onSomeFilterClickReaction;
    }

    void onSomeFilterClickReaction(GarageFilter filter)
    {
        if (filter != this)
        {
            state = false;
        }
    }

    public void onFilterClick()
    {
        // The state flips before the controller is told, because the controller reads it to choose
        // between clearing and applying the filter.
        state = !state;
        m_garageController.onFilterButtonClick(this);
    }
}
