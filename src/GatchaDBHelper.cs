/// <summary>
/// Static pass-throughs to the gatcha provider, for an open price by index and for the list of item
/// types.
/// </summary>
public class GatchaDBHelper {
    public static GatchaOpenPrice getOpenPriceByIndex(int index) {
        return DBProvider.instance<I_GatchaDBProvider>().getOpenPriceByIndex(index);
    }

    public static System.Collections.Generic.List<GatchaItemType> getGatchaItemTypes() {
        return DBProvider.instance<I_GatchaDBProvider>().getGatchaItemTypes();
    }
}
