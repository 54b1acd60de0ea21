namespace Offline_Data.Interfaces
{
    /// <summary>
    /// Gives the services their offline store and saves a record into it.
    /// </summary>
    public interface IApplicationDatabaseManager
    {
        IOfflineDatabaseService getOfflineData();

        void saveEntity(object entity);
    }
}
