using System.IO;
using System.Text;
using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Opens the game database in the persistent data folder. A missing database is built from
/// StreamingAssets/seed.sql, the shipped data.
/// </summary>
public class DataService
{
    private string m_dbPath;
    private SQLiteConnection m_connection;

    public DataService(string dbName)
    {
        m_dbPath = Path.Combine(Application.persistentDataPath, dbName);
        if (!File.Exists(m_dbPath))
        {
            buildFromSeed();
        }
        m_connection = new SQLiteConnection(m_dbPath);
    }

    public SQLiteConnection connection
    {
        get { return m_connection; }
    }

    private string backupPath
    {
        get { return m_dbPath + ".backup"; }
    }

    /// <summary>
    /// Runs seed.sql on a new database file in one transaction. A statement ends with ';' at the
    /// end of a line.
    /// </summary>
    private void buildFromSeed()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(m_dbPath));
        string seedPath = Path.Combine(Application.streamingAssetsPath, "seed.sql");

        using (SQLiteConnection db = new SQLiteConnection(m_dbPath))
        {
            db.BeginTransaction();
            StringBuilder statement = new StringBuilder();
            foreach (string line in File.ReadLines(seedPath))
            {
                statement.AppendLine(line);
                if (line.TrimEnd().EndsWith(";"))
                {
                    db.Execute(statement.ToString());
                    statement.Clear();
                }
            }
            db.Commit();
        }
    }

    public bool tableExists<T>()
    {
        string tableName = m_connection.GetMapping(typeof(T)).TableName;
        return m_connection.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = ?", tableName) > 0;
    }

    /// <summary>
    /// Copies the database aside through SQLite's backup, so the copy is consistent.
    /// </summary>
    public void DBBackup()
    {
        m_connection.Backup(backupPath);
    }

    /// <summary>
    /// Puts the last backup back, or the shipped data when there is none, and reopens the
    /// connection.
    /// </summary>
    public void restoreDB()
    {
        m_connection.Close();
        if (File.Exists(backupPath))
        {
            File.Copy(backupPath, m_dbPath, true);
        }
        else
        {
            File.Delete(m_dbPath);
            buildFromSeed();
        }
        m_connection = new SQLiteConnection(m_dbPath);
    }
}
