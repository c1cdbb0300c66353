/*
 * Opens a SQLite database file in the app's personal folder, adding a ".db3" extension when the
 * name lacks one.
 */
using PelveNix.Mobile.Storage;
using SQLite;
using System;
using System.IO;

namespace PelveNix.Mobile.Plt.Android.Storage
{
    public class SQLite_Android : ISQLite
    {
        public SQLite_Android()
        { }
        public SQLiteConnection GetConnection(string dbName)
        {
            // "data" becomes "data.db3", while "Data.DB3" is kept because the check ignores case.
            if (!dbName.EndsWith(".db3", StringComparison.CurrentCultureIgnoreCase))
                dbName = dbName + ".db3";
            var docsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var path = Path.Combine(docsPath, dbName);
            // A new connection is made each call; true stores DateTime values as ticks.
            return new SQLiteConnection(path, true);
        }
    }
}
