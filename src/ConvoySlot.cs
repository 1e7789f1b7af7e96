/*
 * Base for a draggable convoy slot. It holds the controller, a fixed slot id and a slot type, and
 * passes the start of a drag to the controller.
 */
using UnityEngine;

public class ConvoySlot : MonoBehaviour
{
    [SerializeField]
    protected ConvoyController m_convoyController;

    [SerializeField]
    protected int m_slotId;

    [SerializeField]
    protected PossibleSlot.SlotType m_slotType = PossibleSlot.SlotType.VEHICLE;

    public void startDrag()
    {
        m_convoyController.startDrag(this);
    }

    public int slotId 
    {
        get {return m_slotId;}
    }

    /// <summary>
    /// Set from outside; the drag delegate reads it as the slot the dragged element currently
    /// occupies.
    /// </summary>
    public int possibleSlotId 
    {
        get; set;
    }


    public PossibleSlot.SlotType slotType
    {
        get {return m_slotType;}
    }

    /// <summary>
    /// Empty here; the crew and vehicle slots override it to pass the new position to the
    /// controller.
    /// </summary>
    public virtual void saveSlotPosition(int newSlotId)
    {
        
    }
}
