using System.Collections.Generic;

/// <summary>
/// Lookup contract for level progression: requirements and vehicle configs are keyed by both level
/// and tier, while modifier lists are keyed by a single id.
/// </summary>
public interface I_LevelProgressionProvider
{
  VehicleLevelRequirement getVehicleLevelRequirementForLevelAndTier(int level, int tier);

  CrewLevelRequirement getCrewLevelRequirementForLevelAndTier(int level, int tier);

  /// <summary>
  /// Returns a list, so one id can map to several modifiers.
  /// </summary>
  List<VehicleLevelModifier> getVehicleLevelModifierWithId(int id);

  List<CrewLevelModifier> getCrewLevelModifierWithId(int id);

  VehicleConfigForLevel getVehicleConfigForLevelAndTier(int level, int tier);
}
