using Models.Entities.Messages;
using Offline_Data.Interfaces;

namespace Offline_Data.Data
{
    /// <summary>
    /// Opens the offline store on one database file and makes sure its tables exist.
    /// </summary>
    public class ApplicationDatabaseManager : IApplicationDatabaseManager
    {
        private IOfflineDatabaseService offlineData;

        public ApplicationDatabaseManager(string databasePath)
        {
            offlineData = new OfflineDatabaseService(databasePath);
            offlineData.createTable<ApplicationData>();
            offlineData.createTable<UserData>();
            offlineData.createTable<ClientMessage>();
        }

        public IOfflineDatabaseService getOfflineData()
        {
            return offlineData;
        }

        public void saveEntity(object entity)
        {
            // Inserts or replaces by primary key.
            offlineData.insertRecord(entity);
        }
    }
}
