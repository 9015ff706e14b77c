using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Represents a user grid column.
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public abstract class IUserGridColumn : INotifyPropertyChanged
    {
        #region Fields

        private string m_name;
        private string m_headerText;
        /// <summary>
        /// Width starts at 0 and HeaderText at null until a caller assigns them.
        /// </summary>
        private int m_width;
        private bool m_allowResize = true;
        private bool m_allowFiltering = true;
        private bool m_allowGroup = true;
        private bool m_allowHide = true;
        private bool m_allowReorder = true;
        private bool m_allowSort = true;
        /// <summary>
        /// Unlike the permission flags above, which default to allowing the action, a column starts
        /// read-only and is editable only after ReadOnly is set to false.
        /// </summary>
        private bool m_readOnly = true;
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IUserGridColumn"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        protected IUserGridColumn(string name)
        {
            // The field is set directly rather than through the virtual Name setter, so an
            // override of the setter never runs during construction and no event is raised.
            this.m_name = name;
        }   // IUserGridColumn

        #endregion
        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual String Name
        {
            get { return this.m_name; }
            // The string passed here must match the property name exactly, because listeners match
            // on it. Renaming the property without updating the string would leave bound views
            // stale.
            set { this.SetField(ref m_name, value, "Name"); }
        }   // Name

        /// <summary>
        /// Gets the text of the header.
        /// </summary>
        /// <value>The text of the header.</value>
        public virtual string HeaderText
        {
            get { return this.m_headerText; }
            set { this.SetField(ref m_headerText, value, "HeaderText"); }
        }   // HeaderText

        /// <summary>
        /// Gets the WIDTH.
        /// </summary>
        /// <value>The WIDTH.</value>
        public virtual int Width
        {
            get { return this.m_width; }
            set { this.SetField(ref m_width, value, "Width"); }
        }   // Width

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is resizable.
        /// </summary>
        /// <value><c>true</c> if resizable; otherwise, <c>false</c>.</value>
        public virtual bool AllowResize 
        {
            get { return this.m_allowResize; }
            set { this.SetField(ref m_allowResize, value, "AllowResize"); }
        }   // AllowResize

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is filterable.
        /// </summary>
        /// <value><c>true</c> if filterable; otherwise, <c>false</c>.</value>
        public virtual bool AllowFiltering
        {
            get { return this.m_allowFiltering; }
            set { this.SetField(ref m_allowFiltering, value, "AllowFiltering"); }
        }   // AllowFiltering

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is groupable.
        /// </summary>
        /// <value><c>true</c> if groupable; otherwise, <c>false</c>.</value>
        public virtual bool AllowGroup 
        {
            get { return this.m_allowGroup; }
            set { this.SetField(ref m_allowGroup, value, "AllowGroup"); }
        }   // AllowGroup

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is hidable.
        /// </summary>
        /// <value><c>true</c> if hidable; otherwise, <c>false</c>.</value>
        public virtual bool AllowHide 
        {
            get { return this.m_allowHide; }
            set { this.SetField(ref m_allowHide, value, "AllowHide"); }
        }   // AllowHide

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is reorderable.
        /// </summary>
        /// <value><c>true</c> if reorderable; otherwise, <c>false</c>.</value>
        public virtual bool AllowReorder 
        {
            get { return this.m_allowReorder; }
            set { this.SetField(ref m_allowReorder, value, "AllowReorder"); }
        }   // AllowReorder

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is sortable.
        /// </summary>
        /// <value><c>true</c> if sortable; otherwise, <c>false</c>.</value>
        public virtual bool AllowSort 
        {
            get { return this.m_allowSort; }
            set { this.SetField(ref m_allowSort, value, "AllowSort"); }
        }   // AllowSort

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUserGridColumn"/> is readonly.
        /// </summary>
        /// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
        public virtual bool ReadOnly 
        {
            get { return this.m_readOnly; }
            set { this.SetField(ref m_readOnly, value, "ReadOnly"); }
        }

        #endregion
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null dereference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }   // OnPropertyChanged

        /// <summary>
        /// Sets the field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Returning false when the value is unchanged suppresses the event, so re-assigning
            // the same value never makes bound views refresh. Null compared with null also counts
            // as unchanged.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            // The field is stored before the event is raised, so handlers that read the property
            // back already see the new value.
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }   // SetField
        #endregion
    }   // IUserGridColumn
}
