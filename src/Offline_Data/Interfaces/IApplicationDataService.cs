/*
 * Keeps the application record: load reads it from the store, and save writes it.
 */
using Offline_Data.Data;

namespace Offline_Data.Interfaces
{
    public interface IApplicationDataService
    {
        ApplicationData loadApplicationData();

        void saveApplicationData(ApplicationData applicationData = null);

        ApplicationData Application { get; set; }
    }
}
