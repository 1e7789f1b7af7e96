// Stand-in for SQLite4Unity3d (Unity's packaging of sqlite-net): only the namespace; NuGet sqlite-net-pcl (namespace SQLite) provides the API.
namespace SQLite4Unity3d
{
}
