/// <summary>
/// Part lookup by user and part type id, and part type lookup either by id or by subtype and rank.
/// </summary>
public interface I_PartDBProvider
{
  Part getPart(int userId, int partTypeId);

  PartType getPartType(int partTypeId);

  PartType findPartType(int partSubType, int partRank);
}
