using System;
using System.Collections.Generic;

/// <summary>
/// The Convoy row's JSON: which vehicle and crew ids sit in which convoy slot. An elementId of -1
/// is an empty slot.
/// </summary>
[Serializable]
public class ConvoyData
{
    [Serializable]
    public class SlotData
    {
        public int elementId;
        public int possibleSlotId;
    }

    public List<SlotData> vehicleIdElements = new List<SlotData>();
    public List<SlotData> crewIdElements = new List<SlotData>();
}
