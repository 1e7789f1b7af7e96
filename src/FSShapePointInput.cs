/// <summary>
/// Two sources for shape points; Vector2List is 0 and the default.
/// </summary>
public enum FSShapePointInput
{
  Vector2List,
  Transform,
}
