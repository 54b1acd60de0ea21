/*
 * Holds the application-wide settings that are persisted as one SQLite row: the last
 * authentication token and time, the last start time, a client id, the last project and view
 * choices, and an auto-layout flag. Each setter except Id stores its value and then raises
 * PropertyChanged with the property's name. The setter does not compare old and new values, so
 * assigning an unchanged value still notifies. Id can only ever hold VALNETIA, so every instance
 * carries the same primary key and the table can hold at most one row under it.
 */
using System;
using System.ComponentModel;
using SQLite;

namespace Offline_Data.Data
{
    public class ApplicationData : INotifyPropertyChanged
    {
        private const string VALNETIA = "ValneTia";
        /// <summary>
        /// Starting from VALNETIA means a newly constructed instance already has its key before
        /// anything assigns Id.
        /// </summary>
        private string _id = VALNETIA;

        private string _lastAuthenticationToken;
        private DateTime? _lastAuthenticationTime;
        private DateTime? _lastApplicationStartTime;

        private string _clientId;
        private string _lastProjectId;
        private string _lastView;
        private string _lastViewType;
        private string _lastViewFilter;
        private bool _autoLayout;

        public string LastAuthenticationToken { get { return _lastAuthenticationToken; } set { _lastAuthenticationToken = value; OnPropertyChanged("LastAuthenticationToken"); } }
        public DateTime? LastAuthenticationTime { get { return _lastAuthenticationTime; } set { _lastAuthenticationTime = value; OnPropertyChanged("LastAuthenticationTime"); } }
        public DateTime? LastApplicationStartTime { get { return _lastApplicationStartTime; } set { _lastApplicationStartTime = value; OnPropertyChanged("LastApplicationStartTime"); } }

        /// <summary>
        /// The setter ignores its argument, so a row loaded under any other key still comes back
        /// with Id equal to VALNETIA.
        /// </summary>
        [PrimaryKey]
        public string Id { get { return _id; } set { _id = VALNETIA; } }
        /// <summary>
        /// A null assignment is replaced with a fresh GUID string, so ClientId is non-null after
        /// any set. A newly constructed instance still reads null until its first assignment.
        /// </summary>
        public string ClientId { get { return _clientId; } set { _clientId = value ?? Guid.NewGuid().ToString(); OnPropertyChanged("ClientId"); } }
        public string LastProjectId { get { return _lastProjectId; } set { _lastProjectId = value; OnPropertyChanged("LastProjectId"); } }
        public string LastView { get { return _lastView; } set { _lastView = value; OnPropertyChanged("LastView"); } }
        public string LastViewType { get { return _lastViewType; } set { _lastViewType = value; OnPropertyChanged("LastViewType"); } }
        public string LastViewFilter { get { return _lastViewFilter; } set { _lastViewFilter = value; OnPropertyChanged("LastViewFilter"); } }
        public bool AutoLayout { get { return _autoLayout; } set { _autoLayout = value; OnPropertyChanged("AutoLayout"); } }


        /// <summary>
        /// PropertyChanged adds and removes its handlers on this private field, and only
        /// OnPropertyChanged invokes it.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// When no handler is attached the call does nothing, so setters are safe to run before
        /// anyone subscribes.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
