/*
 * Drop target for convoy drags. Its renderer is hidden at start, shown when a drag of its own slot
 * type begins, and hidden again when any drag ends. slotId is the value the drag delegate saves as
 * the new position.
 */
using UnityEngine;

public class PossibleSlot : MonoBehaviour
{
    public enum SlotType
    {
        CREW = 0,
        VEHICLE = 1
    }

    private MeshRenderer m_visual;

    [SerializeField]
    private int m_slotId;

    [SerializeField]
    private SlotType m_slotType = SlotType.VEHICLE;

    public SlotType slotType
    {
        get { return m_slotType; }
    }

    public int slotId
    {
        get { return m_slotId; }
        set { m_slotId = value; }
    }

    // Use this for initialization
    void Start()
    {
        m_visual = GetComponent<MeshRenderer>();
        // The event argument is not used, so null is passed to hide the slot at start.
        hideSlot(null);
    }

    private void OnEnable()
    {
        EventManager.Instance.RemoveListener<DragAndDropConvoySlotDelegate.DragStartEvent>(showSlot);
        EventManager.Instance.AddListener<DragAndDropConvoySlotDelegate.DragStartEvent>(showSlot);

        EventManager.Instance.RemoveListener<DragAndDropConvoySlotDelegate.DragEndEvent>(hideSlot);
        EventManager.Instance.AddListener<DragAndDropConvoySlotDelegate.DragEndEvent>(hideSlot);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<DragAndDropConvoySlotDelegate.DragStartEvent>(showSlot);
        EventManager.Instance.RemoveListener<DragAndDropConvoySlotDelegate.DragEndEvent>(hideSlot);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void showSlot(DragAndDropConvoySlotDelegate.DragStartEvent e)
    {
        // Only slots of the dragged type become visible, while hiding on drag end applies to all
        // slots.
        if (e.slotType == m_slotType)
        {
            m_visual.enabled = true;
        }
    }

    private void hideSlot(DragAndDropConvoySlotDelegate.DragEndEvent e)
    {
        m_visual.enabled = false;
    }
}
