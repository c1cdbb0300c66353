namespace PelveNix.Mobile.Storage
{
    /// <summary>
    /// Marks a class stored in a table of an AppDatabase.
    /// </summary>
    public interface IEntity
    {
    }
}
