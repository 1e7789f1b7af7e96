/*
 * Maps a SQLite table of per-user resource amounts, which UserDBHelper reads, adds to and spends.
 */
using SQLite4Unity3d;

public class GameResource
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int UserId { get; set; }
    public int Value { get; set; }
}
