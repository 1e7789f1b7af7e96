using System.Collections.Generic;

/// <summary>
/// User data contract for users, per-user resources, XP levels and analytics data, plus
/// resetBotLocations, the only member returning void.
/// </summary>
public interface I_UserDBProvider
{
  List<User> getUsers();

  User getUserWithId(int userId);

  GameResource getResource(int userId, int resourceId);

  void resetBotLocations();

  XPLevel getXPLevel(int levelId);

  AnalyticsData getAnalyticsData();
}
