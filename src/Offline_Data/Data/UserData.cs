/*
 * Describes one user's stored state, keyed by AuthenticationToken. AuthenticationToken and
 * SequenceNumber raise a plain PropertyChanged. ChannelId raises an extended event that also
 * carries the old and new values. _id and UnreadNotificationCount are plain auto-properties and
 * raise nothing.
 */
using System.ComponentModel;
using Extensions.Property;
using SQLite;

namespace Offline_Data.Data
{
    public class UserData : INotifyPropertyChanged
    {
        private string _authenticationToken;
        private string _sequenceNumber;

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The token is the primary key, so saving after changing it writes or replaces a different
        /// row.
        /// </summary>
        [PrimaryKey]
        public  string AuthenticationToken    { get { return _authenticationToken; } set { _authenticationToken = value; OnPropertyChanged("AuthenticationToken"); } }
        public  string SequenceNumber         { get { return _sequenceNumber; }      set { _sequenceNumber      = value; OnPropertyChanged("SequenceNumber"); } }

        private string _channelId;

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
        /// Handlers receive PropertyChangedExtendedEventArgs here, which they can cast to read the
        /// previous value.
        /// </summary>
        protected void OnPropertyChanged<T>(string propertyName, T oldvalue, T newvalue)
        {
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedExtendedEventArgs<T>(propertyName, oldvalue, newvalue));
        }

        public string ChannelId
        {
            get { return _channelId; }
            // The old value is captured before the field is overwritten, so the event reports both
            // values.
            set { var oldvalue = _channelId; _channelId = value; this.OnPropertyChanged("ChannelId", oldvalue,value); }
        }

        public string _id     { get; set; }
        public int   UnreadNotificationCount { get; set; }
    }
}
