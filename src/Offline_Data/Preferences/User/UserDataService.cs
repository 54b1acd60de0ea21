/*
 * Mirrors ApplicationDataService for UserData. It holds one shared User instance and looks stored
 * rows up by authentication token. Saving runs under a lock and is skipped when the token is null.
 * Assigning User copies fields into the existing instance, and clean nulls the identifying fields
 * on that same instance.
 */
using System.ComponentModel;
using System.Linq;
using Offline_Data.Data;
using Offline_Data.Interfaces;

namespace Offline_Data.Preferences.User
{
    public class UserDataService : IUserDataService, INotifyPropertyChanged
    {
        private IApplicationDatabaseManager databaseManager;

        private readonly object writeLock = new object();

        public UserDataService(IApplicationDatabaseManager databaseManager)
        {
            this.databaseManager = databaseManager;
        }

        public UserData loadUserData(string userToken)
        {
            var userTableData = databaseManager.getOfflineData().getTable<UserData>();
            // Returns the first row whose token equals userToken, or null when none matches.
            return userTableData.FirstOrDefault(data => userToken == data.AuthenticationToken);
        }

        public void saveUserData(UserData data = null)
        {
            lock (writeLock)
            {
                if (data == null) data = this.User;
                // A row without its primary key is skipped silently, so no save happens before a
                // token is set.
                if (data.AuthenticationToken != null)
                    databaseManager.saveEntity(data);
            }
        }

        public UserData User
        {
            get { return _user;}
            set {
                // Null is ignored, but "User" is still raised.
                if (value != null) setUser(value);
                OnPropertyChanged("User"); }
        }

        private UserData _user = new UserData();

        /// <summary>
        /// Copies five fields into the existing instance. Copying ChannelId raises the extended
        /// event with the previous channel as the old value.
        /// </summary>
        private void setUser(UserData value)
        {
            this.User._id                    = value._id;
            this.User.SequenceNumber         = value.SequenceNumber;
            this.User.AuthenticationToken    = value.AuthenticationToken;
            this.User.ChannelId              = value.ChannelId;
            this.User.UnreadNotificationCount= value.UnreadNotificationCount;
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

        /// <summary>
        /// Leaves UnreadNotificationCount as it was and raises no "User" event. Because the token
        /// becomes null, a later saveUserData() with no argument stores nothing.
        /// </summary>
        public void clean()
        {
            this.User.SequenceNumber = null;
            this.User._id = null;
            this.User.ChannelId = null;
            this.User.AuthenticationToken = null;
        }
    }
}
