using System.Collections.Generic;

/// <summary>
/// Store catalogue contract: in-app items by id, by Google Play id or as a full list, plus currency
/// exchange items by id.
/// </summary>
public interface I_StoreDBProvider
{
  InAppItem getInAppItem(int id);

  CurrencyExchangeItem getCurrencyExchangeItem(int id);

  List<InAppItem> getInAppItems();

  InAppItem getInAppItemByGooglePlayId(string googlePlayInAppId);
}
