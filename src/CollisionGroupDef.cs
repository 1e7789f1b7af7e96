/// <summary>
/// Three ways a collision group can be defined; None is 0 and the default.
/// </summary>
public enum CollisionGroupDef
{
  None,
  PresetFile,
  Manually,
}
