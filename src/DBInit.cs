using UnityEngine;

/// <summary>
/// Инициализация объектов базы данных.
/// </summary>
public class DBInit : GameInit.GameInitializer
{
    /// <summary>
    /// Requesting the provider here is enough to create the database objects early; the returned
    /// value is not used.
    /// </summary>
    public override void init()
    {
        // Предварительная инициализация объектов базы данных.
        I_GarageDBProvider gdp = DBProvider.instance<I_GarageDBProvider>();
    }
}
