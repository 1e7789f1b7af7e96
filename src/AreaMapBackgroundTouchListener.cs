/*
 * A tap on the empty area map raises a capital city selection with both ids -1, which listeners
 * read as no selection, then forwards the click to the background listener.
 */
using UnityEngine;

public class AreaMapBackgroundTouchListener : MonoBehaviour
{
    [SerializeField]
    private BackgroundTouchListener m_backgroundTouchListener;
	
    private void areaMapBgClick()
    {
        EventManager.Instance.Raise(new CapitalCitySelectedEvent(-1, -1));
        m_backgroundTouchListener.click();
    }
}
