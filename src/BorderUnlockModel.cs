/*
 * Reports whether the area tied to this border is unlocked, meaning the player's XP level reaches
 * the area's minimal level. Without an AreaIconModel the border counts as locked. GrayAreasBgView
 * reads the required LineRenderer.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BorderUnlockModel : MonoBehaviour
{

    [SerializeField]
    private AreaIconModel m_areaIconModel;

    public bool isUnlocked()
    {
        User user = UserDBHelper.getPlayerData();
        if (m_areaIconModel != null)
        {
            Area area = MapDBHelper.getArea(m_areaIconModel.areaId);
            return (user.XPLevel >= area.MinimalLevel);
        }
        else {
            return false;
        }
    }

}
