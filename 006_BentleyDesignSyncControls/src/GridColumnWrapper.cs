using System;
using System.Collections.Generic;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Bentley.DesignSync.Controls
    {
    #region Abstract UserGridColumn
    /// <summary>
    /// UserGridColumn Represents a host application defined Grid Column.
    /// It wraps a T GridViewDataColumn and adds additional properties and binding.
    ///
    /// Derived classes must make sure that properties that are settable in the GridViewDataColumn class
    /// are also settable in derived class too, that is, make sure the "new" keyword is added to the property definition.
    /// </summary>
    //(NOTE: Could also be an interface, but making it an abstract class helps put common/convenience methods into one place
    public abstract class UserGridColumn : Bentley.DesignSync.Interfaces.IUserGridColumn
        {
        #region Abstract Methods
        /// <summary>
        /// Internal method that the UserGridColumn property setter should call to set the matching property's
        /// value for the TelerikGridColumn
        /// </summary>
        //(NOTE: It is template-ized method to make it easier to write (no need for explicit cast)
        internal abstract void SetTelerikGridColumnProperty<T>(T value, string propertyName);
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        protected UserGridColumn(string name) : base(name) { }


        /// <summary>
        /// This is the PropertyImpl() method.  When any property is set, it sets the PropertyChanging and PropertyChanged trigger so that the user
        /// can hook into those to see when the property is changing and when it has finished.
        ///
        /// This base override also calls the SetTelerikGridColumnProperty() to set the TelerikGridColumn proper, which can be readonly based on the TelerikGridColumn type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected override bool SetField<T>(ref T field, T value, string propertyName)
            {
            // Exit if the value being set is the same as the current value
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;

            // The field is updated before the change notification, so listeners read the new
            // value.
            field = value;
            this.OnPropertyChanged(propertyName);
            // The value is sent to the Telerik column only after it changes;
            // SetAllTelerikProperties pushes every value without that check.
            this.SetTelerikGridColumnProperty(value, propertyName);
            return true;
            }

        /// <summary>
        /// This method refreshes all the TelerikGridColumn's properties by copying each of the UserColumn's property values to the TelerikGridColumn.
        /// </summary>
        internal void SetAllTelerikProperties()
            {
            // Every public instance property is copied across, including ones the Telerik column
            // does not have; SetTelerikGridColumnProperty skips those by name.
            var info = this.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            foreach (var prop in info)
                {
                // A getter that throws stops the whole refresh.
                SetTelerikGridColumnProperty(prop.GetValue(this, null), prop.Name);
                }
            }
        }
    #endregion


    /// <summary>
    /// Represents a host application defined UserGridImageColumn.
    /// </summary>
    public class UserGridImageColumn : UserGridColumn
        {

        /// <summary>
        /// Construct a new UserGridImageColumn.
        /// </summary>
        /// <param name="name">Column name</param>
        public UserGridImageColumn(string name) : base(name)
            {
            }

        /// <summary>
        /// Gets or Sets the GridViewDataColumn for the UserGridImageColumn
        /// </summary>
        internal GridViewImageColumn TelerikGridColumn
            {
            // While this is null, property changes are kept here only; SetAllTelerikProperties can
            // copy them once a column is assigned.
            get;
            set;
            }

        /// <summary>
        /// Gets or Sets the value for the ImageLayout
        /// </summary>
        public System.Windows.Forms.ImageLayout ImageLayout
            {
            get;
            // Auto-property: setting it does not go through SetField, so it reaches the Telerik
            // column only through SetAllTelerikProperties.
            set;
            }

        internal override void SetTelerikGridColumnProperty<T>(T value, string propertyName)
            {
            //Dynamically find the matching property name using reflection on the TelerikGridColumn and attempt to set it.
            if (null == this.TelerikGridColumn) return;
            // Matches by exact property name only; a missing or read-only property is skipped, but
            // a value of the wrong type makes SetValue throw.
            var info = this.TelerikGridColumn.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (null != info && info.CanWrite)
                info.SetValue(this.TelerikGridColumn, value, null);
            }
        }
    }
