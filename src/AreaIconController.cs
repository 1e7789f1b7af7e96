/*
 * On click, announces that another element was touched, then selects the capital city of this
 * icon's area.
 */
using UnityEngine;

public class AreaIconController : MonoBehaviour
{
	[SerializeField]
	private AreaIconModel m_areaIconModel;

	void areaIconControllerClick()
	{
		EventManager.Instance.Raise(new OtherElementTouched());
		Area area = MapDBHelper.getArea(m_areaIconModel.areaId);
		EventManager.Instance.Raise(new CapitalCitySelectedEvent(area.CapitalCityId, area.Id));
	}
}
