using System.Collections.Generic;
using System.ComponentModel;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// What the objects grid shows of one object: its status, type, label and difference, cached per key.
    /// </summary>
    internal class ObjectSetInfo
        {
        public ObjectSetInfo(IObjectStatus objectStatus, DiffStatus diffStatus, string description, string label)
            {
            ObjectStatusInstance = objectStatus;
            DifferencingStatus = diffStatus;
            ObjectLabel = description;
            ObjectType = label;
            }

        public IObjectStatus ObjectStatusInstance { get; private set; }
        public DiffStatus DifferencingStatus { get; private set; }
        public string ObjectLabel { get; private set; }
        public string ObjectType { get; private set; }
        public string DifferencingStatusDisplay { get { return Utilities.GetChangeTextForDiffStatus(DifferencingStatus); } }
        }

    /// <summary>
    /// One row of the objects grid; Index and ParentIndex tie a child row to its parent in the hierarchical view.
    /// </summary>
    internal class ObjectGridDataItem : INotifyPropertyChanged
        {
        private bool m_objectSelected;
        private UserPropertyValueCollection m_userPropertyValueCollection;

        public ObjectGridDataItem(ObjectSetInfo objectSetInfo, int index)
            {
            ObjectSetInfo = objectSetInfo;
            Index = index;
            }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObjectSetInfo ObjectSetInfo { get; private set; }
        public int Index { get; private set; }
        public int? ParentIndex { get; private set; }

        public bool ObjectSelected { get { return m_objectSelected; } }

        /// <summary>The check box of the row; setting it selects or clears the object.</summary>
        public bool ObjectSelectedDisplay
            {
            get { return m_objectSelected; }
            set
                {
                if (m_objectSelected == value)
                    return;
                m_objectSelected = value;
                OnPropertyChanged("ObjectSelectedDisplay");
                }
            }

        public UserPropertyValueCollection UserPropertyValueCollection
            {
            get { return m_userPropertyValueCollection; }
            set { m_userPropertyValueCollection = value; OnPropertyChanged("UserPropertyValueCollection"); }
            }

        public void AddChild(ObjectGridDataItem child)
            {
            child.ParentIndex = Index;
            }

        /// <summary>
        /// Whether the cell of the column may be edited: the check box always; the accepted state only for a
        /// changed object that is not read-only.
        /// </summary>
        public bool AllowGridCellEdit(IHostAppDifferencingControl hostApp, string columnName)
            {
            if (columnName == "ObjectSelectedDisplay")
                return true;
            if (columnName != "AcceptedState")
                return false;
            IObjectStatus status = ObjectSetInfo.ObjectStatusInstance;
            return null != status && !status.IsReadOnly && DiffStatus.Equal != ObjectSetInfo.DifferencingStatus;
            }

        private void OnPropertyChanged(string name)
            {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

    /// <summary>The rows bound to the objects grid.</summary>
    internal class ObjectGridDataItemList : BindingList<ObjectGridDataItem>
        {
        private int m_nextIndex;

        public ObjectGridDataItem CreateGridRowInstance(ObjectSetInfo objectSetInfo)
            {
            ObjectGridDataItem item = new ObjectGridDataItem(objectSetInfo, m_nextIndex++);
            Add(item);
            return item;
            }
        }

    /// <summary>Holds the row list for each source of rows and tells which one the grid shows.</summary>
    internal class ObjectGridDataItemManager
        {
        private readonly Dictionary<GridRowDataSourceType, ObjectGridDataItemList> m_lists = new Dictionary<GridRowDataSourceType, ObjectGridDataItemList>();

        public GridRowDataSourceType ActiveGridRowSourceType { get; set; }

        public ObjectGridDataItemList ActiveList
            {
            get
                {
                ObjectGridDataItemList list;
                if (!m_lists.TryGetValue(ActiveGridRowSourceType, out list))
                    m_lists[ActiveGridRowSourceType] = list = new ObjectGridDataItemList();
                return list;
                }
            }
        }
    }
