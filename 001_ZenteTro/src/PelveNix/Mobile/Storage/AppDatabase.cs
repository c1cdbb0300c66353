using GalaSoft.MvvmLight.Ioc;
using SQLite;

namespace PelveNix.Mobile.Storage
{
    /// <summary>
    /// A database opened at construction through the ISQLite registered in SimpleIoc; the derived
    /// class names the file and creates its tables in Initialize.
    /// </summary>
    public abstract class AppDatabase
    {
        protected AppDatabase()
        {
            var database = SimpleIoc.Default.GetInstance<ISQLite>().GetConnection(GetDatabaseName());
            Initialize(database);
        }

        protected abstract string GetDatabaseName();

        protected abstract void Initialize(SQLiteConnection database);
    }
}
