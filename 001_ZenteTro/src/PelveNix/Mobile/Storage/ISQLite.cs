using SQLite;

namespace PelveNix.Mobile.Storage
{
    /// <summary>
    /// The platform's way to open a database file by name; registered in SimpleIoc by the platform.
    /// </summary>
    public interface ISQLite
    {
        SQLiteConnection GetConnection(string dbName);
    }
}
