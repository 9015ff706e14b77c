namespace Bentley.DesignSync.Controls
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Class to manage User Property Values used during reference manipulation (attach/transform) operation.
    /// The propety values can be set by the Host application and will be published to reference files
    /// on user action in the Grid.
    /// </summary>
    public class UserPropertyValue : INotifyPropertyChanged
    {
        private string m_name;
        private object m_value;

        /// <summary>
        /// Property changed notifier
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserPropertyValue(object value)
        {
            if (value != null)
                m_value = value;

            this.NotifyOnPropertyChange = true;
        }

        /// <summary>
        /// Gets or sets the Logical Name of the property.
        /// The Hostapplication cannot set this valie, it is managed by Session.
        /// </summary>
        internal virtual string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Gets or sets the value of the User Property.
        /// The value can be set by the Host application.
        /// </summary>
        public object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                // Raised on every set, even when the value is unchanged. Before Add assigns Name,
                // the notice carries a null property name.
                OnPropertyChanged(this.Name);
            }
        }

        /// <summary>
        /// When set, the control would call on the delegate
        /// </summary>
        public bool NotifyOnPropertyChange { get; set; }

        /// <summary>
        /// The event raiser
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // When off, the new value is still stored; only the notice is skipped.
            if (!NotifyOnPropertyChange)
                return;

            // Copy the handler first so an unsubscribe between the check and the call cannot leave
            // it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    internal class UserPropertyValueCollection : IEnumerable, INotifyPropertyChanged
    {
        public const string USER_PROPERTYNAME_BASE = @"UserProperty";

        private UserPropertyValue[] m_userPropertyValues = new UserPropertyValue[5];

        /// <summary>
        /// Property Changed notifier
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public UserPropertyValueCollection()
        { }

        public void Add(UserPropertyValue userPropertyValue, int userColumnIndex)
        {
            if (userPropertyValue == null)
                return;

            // userColumnIndex must be 0 to 4. Otherwise the array throws before Name is set or the
            // handler is attached. Adding the same value twice attaches the handler twice, so each
            // change is forwarded twice.
            m_userPropertyValues[userColumnIndex] = userPropertyValue;
            // The name matches the collection's property for that slot: index 3 gives
            // "UserProperty3", the same name as UserProperty3. Changes forwarded under this name
            // therefore point at the matching collection property.
            userPropertyValue.Name = USER_PROPERTYNAME_BASE + userColumnIndex.ToString();
            userPropertyValue.PropertyChanged += new PropertyChangedEventHandler(propertyValue_PropertyChanged);
        }

        public virtual UserPropertyValue this[int index]
        {
            get { return m_userPropertyValues[index]; }
        }

        public UserPropertyValue UserProperty0
        {
            get { return m_userPropertyValues[0]; }
        }

        public UserPropertyValue UserProperty1
        {
            get { return m_userPropertyValues[1]; }
        }

        public UserPropertyValue UserProperty2
        {
            get { return m_userPropertyValues[2]; }
        }

        public UserPropertyValue UserProperty3
        {
            get { return m_userPropertyValues[3]; }
        }

        public UserPropertyValue UserProperty4
        {
            get { return m_userPropertyValues[4]; }
        }

        public IEnumerator GetEnumerator()
        {
            // Yields all five slots, including nulls for slots never added.
            return m_userPropertyValues.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void propertyValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The collection is the sender here, not the value that changed.
            OnPropertyChanged(e.PropertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
