/*
 * Moves a convoy slot during a drag, snapping it to the nearest free PossibleSlot of the same type
 * and saving the final slot on drop. The first getDragObjectForTarget call of a drag records the
 * dragged object and reloads the convoy data that tells which slots are taken. updateDragPosition
 * and endDragingPos then snap to the nearest available slot, and endDraging clears the drag and
 * raises the end event. endDragingPos acts only while the dragged object is still recorded, so it
 * has effect only before endDraging clears it.
 */
using CoreLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DragAndDropConvoySlotDelegate : UIDragAndDrop.DragAndDropDelegate
{
    [SerializeField]
    private int m_dragLayerID = 10;

    private List<PossibleSlot> m_possibleSlots;

    private int m_activeSlotId = -1;

    private ConvoyData m_convoyData;

    private GameObject m_dragActiveElement;

    private PossibleSlot.SlotType m_currentActiveElementType;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Awake()
    {
        // Collected once in Awake; slots created or activated later are not included.
        m_possibleSlots = FindObjectsOfType<PossibleSlot>().ToList();
    }


    /// <summary>
    /// Starts a drag only if none is active. It always returns null; the update methods move the
    /// dragged object's parent instead.
    /// </summary>
    public override GameObject getDragObjectForTarget(GameObject obj)
    {
        if (m_dragActiveElement == null)
        {
            m_dragActiveElement = obj;

            // Reloaded for each drag so that availability reflects slots saved by earlier drops.
            Convoy convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);
            m_convoyData = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);

            ConvoySlot slot = m_dragActiveElement.gameObject.GetComponent<ConvoySlot>() as ConvoySlot;
            slot.startDrag();

            m_currentActiveElementType = slot.slotType;
            m_activeSlotId = slot.possibleSlotId;

            EventManager.Instance.Raise(new DragStartEvent(m_currentActiveElementType));

            if(m_currentActiveElementType == PossibleSlot.SlotType.CREW)
            {
                EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.DRAG_CREW)); 
            }
            else
            {
                EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.DRAG_VEHICLE));
            }
        }

        return null;
    }

    public override void updateDragPosition(Vector2 dragPosition, Vector2 offset)
    {
        if (m_dragActiveElement != null)
        {
            PossibleSlot nearestSlot = snapToSlot(dragPosition, getAvailabilSlots(m_possibleSlots, m_currentActiveElementType, m_activeSlotId, m_convoyData));

            // The parent transform is moved, so the whole slot follows the snap.
            m_dragActiveElement.transform.parent.transform.position = nearestSlot.gameObject.transform.position;
        }
    }

    public override void endDraging(GameObject obj, Vector2 endDragingPos)
    {
        m_dragActiveElement = null;
        EventManager.Instance.Raise(new DragEndEvent());

        if(m_currentActiveElementType == PossibleSlot.SlotType.CREW)
        {
            EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.DROP_CREW)); 
        }
        else
        {
            EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.DROP_VEHICLE));
        }
    }

    public override void endDragingPos(Vector2 endDragingPos)
    {
        if (m_dragActiveElement != null)
        {
            PossibleSlot nearestSlot = snapToSlot(endDragingPos, getAvailabilSlots(m_possibleSlots, m_currentActiveElementType, m_activeSlotId, m_convoyData));
            m_dragActiveElement.transform.parent.transform.position = nearestSlot.gameObject.transform.position;

            m_dragActiveElement.GetComponent<ConvoySlot>().saveSlotPosition(nearestSlot.slotId);
        }
    }

    public static List<PossibleSlot> getAvailabilSlots(List<PossibleSlot> possibleSlots, PossibleSlot.SlotType activeElementType, int activeSlotId, ConvoyData convoyData)
    {
        List<PossibleSlot> avalibleSlots = new List<PossibleSlot>();

        foreach (PossibleSlot slot in possibleSlots)
        {
            if (activeElementType == slot.slotType && isSlotAvalible(slot.slotId, activeSlotId, convoyData, activeElementType))
            {
                avalibleSlots.Add(slot);
            }
        }

        return avalibleSlots;
    }

    public static bool isSlotAvalible(int possibleSlotId, int activeSlotId, ConvoyData convoyData, PossibleSlot.SlotType activeElementType)
    {
        // A slot is free when it is the dragged element's own slot, or when no element of that
        // type in the convoy data sits on it. With vehicles on slots 1 and 3 and the dragged one
        // on 3, slots 2 and 3 are available and slot 1 is not.
        if(possibleSlotId == activeSlotId)
        {
            return true;
        }
        else if (activeElementType == PossibleSlot.SlotType.VEHICLE)
        {
            List<ConvoyData.SlotData> vehicles = convoyData.vehicleIdElements;

            int elementIndex = vehicles.FindIndex(x => x.possibleSlotId == possibleSlotId);

            if(elementIndex == -1) 
            {
                return true;
            }

            return false;
        }
        else
        {
            List<ConvoyData.SlotData> crews = convoyData.crewIdElements;

            int elementIndex = crews.FindIndex(x => x.possibleSlotId == possibleSlotId);

            if(elementIndex == -1) 
            {
                return true;
            }

            return false;
        }
    }

    public static PossibleSlot snapToSlot(Vector2 pos, List<PossibleSlot> possibleSlots)
    {
        // Starts from a very large distance so the first slot always wins the comparison; an empty
        // list gives null.
        float distnace = 1e+09f;
        PossibleSlot nearestSlot = null;

        foreach (PossibleSlot slot in possibleSlots)
        {
            // The Vector3 difference is narrowed to Vector2, so depth does not affect the
            // distance.
            Vector2 tmpDistance = slot.gameObject.transform.position - (Vector3)pos;
            float dist = tmpDistance.magnitude;
            
            if (dist < distnace)
            {
                distnace = dist;
                nearestSlot = slot;
            }
        }

        return nearestSlot;
    }

    /// <summary>
    /// Carries the dragged type so that only matching PossibleSlots become visible.
    /// </summary>
    public class DragStartEvent : GameEvent
    {
        public PossibleSlot.SlotType slotType {get; private set;}
        public DragStartEvent(PossibleSlot.SlotType slotType)
        {
            this.slotType = slotType;
        }
    }

    public class DragEndEvent : GameEvent
    {
        public DragEndEvent()
        {
        }
    }
}
