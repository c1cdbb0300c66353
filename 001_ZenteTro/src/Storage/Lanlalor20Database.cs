/*
 * Exposes one shared database through a lazily created singleton that uses double-checked locking
 * on a volatile field; the constructor is private. Initialize creates the three tables, each only
 * if it does not yet exist, and wraps each in a GenericRepository. Until Initialize has run, the
 * three repository properties are null. GetDatabaseName gives the base class a fixed database
 * name.
 */
using ZenteTro.Storage.Models;
using PelveNix.Mobile.Storage;
using SQLite;

namespace ZenteTro.Storage
{
    public class Lanlalor20Database : AppDatabase
    {
        #region Singleton
        private Lanlalor20Database()
        {
        }

        private static readonly object SyncRoot = new object();
        private static volatile Lanlalor20Database _instance;

        public GenericRepository<AppSetting> AppSettings { get; private set; }

        public GenericRepository<AppConnection> AppConnections { get; private set; }

        public GenericRepository<StationHotfix> StationHotfixes { get; private set; }

        public static Lanlalor20Database Instance
        {
            get
            {
                // The first check skips the lock once the instance exists; the second check inside
                // the lock stops two threads that both saw null from creating two instances.
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                            _instance = new Lanlalor20Database();
                    }
                }

                return _instance;
            }
        }
        #endregion

        protected override string GetDatabaseName()
        {
            return "Lanlalor20Database";
        }

        protected override void Initialize(SQLiteConnection database)
        {
            database.CreateTable<AppSetting>();
            AppSettings = new GenericRepository<AppSetting>(database);

            database.CreateTable<AppConnection>();
            AppConnections = new GenericRepository<AppConnection>(database);

            database.CreateTable<StationHotfix>();
            StationHotfixes = new GenericRepository<StationHotfix>(database);
        }
    }
}
