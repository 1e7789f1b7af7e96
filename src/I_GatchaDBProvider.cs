using System.Collections.Generic;

/// <summary>
/// Gives gatcha open prices by index and the list of gatcha item types.
/// </summary>
public interface I_GatchaDBProvider
{
  GatchaOpenPrice getOpenPriceByIndex(int index);

  List<GatchaItemType> getGatchaItemTypes();
}
