/*
 * Event carrying the selected capital city's location id and area id; listeners treat a locationId
 * of -1 as no selection.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DG.Tweening;

public class CapitalCitySelectedEvent : GameEvent
{
    public int locationId;
    public int areaId;

    public CapitalCitySelectedEvent(int locationId, int areaId)
    {
        this.locationId = locationId;
        this.areaId = areaId;
    }
}
