using SQLite;

namespace PelveNix.Mobile.Storage
{
    /// <summary>
    /// Reads and writes the rows of one table by primary key.
    /// </summary>
    public class GenericRepository<T> where T : class, IEntity, new()
    {
        private readonly SQLiteConnection _database;

        public GenericRepository(SQLiteConnection database)
        {
            _database = database;
        }

        /// <summary>
        /// Null when no row has this key.
        /// </summary>
        public T GetByPk(object pk)
        {
            return _database.Find<T>(pk);
        }

        /// <summary>
        /// Inserts the row, or replaces the row with the same key.
        /// </summary>
        public void Save(T entity)
        {
            _database.InsertOrReplace(entity);
        }

        public void Delete(T entity)
        {
            _database.Delete(entity);
        }
    }
}
