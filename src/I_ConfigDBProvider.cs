/// <summary>
/// Typed values of the Config table, read by name.
/// </summary>
public interface I_ConfigDBProvider
{
  float getFloatValue(string name);

  int getIntValue(string name);

  int[] getIntArrayValue(string name);

  float[] getFloatArrayValue(string name);
}
