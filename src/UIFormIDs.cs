/// <summary>
/// Enum representing the form IDs for the different screens
/// </summary>
public enum UIFormIDs : byte
{
  /// <summary>
  /// The byte backing allows at most 256 form ids. MainMenu is zero.
  /// </summary>
  MainMenu,
}
