/*
 * Keeps one long-lived ApplicationData instance, Application, and moves it to and from storage
 * through IApplicationDatabaseManager. loadApplicationData only reads and returns a row; it leaves
 * Application untouched. Assigning a loaded row to Application copies its fields into the existing
 * instance instead of swapping the reference, so handlers attached to that instance keep receiving
 * its per-property events. Saves run under writeLock, so concurrent calls through this service
 * persist one at a time.
 */
using System.ComponentModel;
using System.Linq;
using Offline_Data.Interfaces;

namespace Offline_Data.Data
{
    public class ApplicationDataService : IApplicationDataService, INotifyPropertyChanged
    {
        private IApplicationDatabaseManager databaseManager;
        private readonly object writeLock = new object();

        public ApplicationDataService(IApplicationDatabaseManager databaseManager)
        {
            this.databaseManager = databaseManager;
        }

        public ApplicationData loadApplicationData()
        {
            // Returns null when the table is empty. Callers must check for null before assigning
            // the result to Application.
            return databaseManager.getOfflineData().getTable<ApplicationData>().FirstOrDefault();
        }

        public void saveApplicationData(ApplicationData applicationData = null)
        {
            lock (writeLock)
            {
                // Calling with no argument persists the shared Application instance.
                if (applicationData == null) applicationData = Application;
                databaseManager.saveEntity(applicationData);
            }
        }

        public ApplicationData Application
        {
            get { return _application;}
            set {
                // A null value leaves the current instance and its fields as they are, but
                // "Application" is still raised.
                if (value != null) setApplication(value);
                OnPropertyChanged("Application"); }
        }

        /// <summary>
        /// Created up front, so Application never returns null.
        /// </summary>
        private ApplicationData _application = new ApplicationData();

        /// <summary>
        /// Id is not copied because it is fixed on every instance anyway. A null ClientId in value
        /// turns into a new GUID here through the ApplicationData setter.
        /// </summary>
        private void setApplication(ApplicationData value)
        {
            Application.LastApplicationStartTime = value.LastApplicationStartTime;
            Application.LastAuthenticationToken = value.LastAuthenticationToken;
            Application.LastAuthenticationTime = value.LastAuthenticationTime;
            Application.LastProjectId = value.LastProjectId;
            Application.LastView = value.LastView;
            Application.LastViewType = value.LastViewType;
            Application.LastViewFilter = value.LastViewFilter;
            Application.AutoLayout = value.AutoLayout;
            Application.ClientId = value.ClientId;
        }

        private event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
