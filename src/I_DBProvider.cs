/// <summary>
/// Row-level access to the database: write rows, restore the shipped data.
/// </summary>
public interface I_DBProvider
{
  void restoreDB();

  void updateRowValue(object row);

  void insertRowValue(object row);

  int getLastTableId<T>();
}
