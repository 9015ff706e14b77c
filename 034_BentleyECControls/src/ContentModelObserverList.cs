/*
 * Binds a content model adapter to a ListViewEx running in virtual mode, so the control asks for
 * rows on demand and receives ListViewItems that were built when each row entered the cache. When
 * the model loads, InitializeListView rebuilds the columns from the visible field display infos,
 * applies checkbox mode and sizes the virtual list. With a file filter, the size comes from a
 * fully populated and filtered cache; otherwise it comes from the pageable container count.
 * OnAddItemToCache rejects file-backed nodes whose label fails the wildcard filter and wraps
 * accepted items together with their prebuilt ListViewItem. Column width and reorder events write
 * back into the FieldDisplayInfo kept in each header's Tag, and disposing the list unhooks
 * everything and disposes the observer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

using Bentley.UI.Controls.WinForms;
using Bentley.Exceptions;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Content;
using Bentley.Logging;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Instances are created only through the Observe factories, and the observer's lifetime is
    /// tied to the list it drives.
    /// </summary>
    public class ContentModelObserverList : ContentModelObserver
        {
        /// <summary>
        /// Every setting and handler goes through this reference, which the List property also
        /// returns.
        /// </summary>
        private ListViewEx                  m_listView;
        /// <summary>
        /// Created once in the constructor and handed out by GetComparer, so every sort uses the
        /// same comparer bound to this observer.
        /// </summary>
        private IComparer<CacheItem>        m_comparer;
        /// <summary>
        /// Set to the last field flagged as an image field during InitializeListView, even when
        /// that field is hidden, and reset to null at the start of each rebuild; when set, each
        /// row's icon index is looked up from this field's value.
        /// </summary>
        private FieldDisplayInfo            m_imageField;

        /// <summary>
        /// Validates both arguments before touching the control, and assigns ModelAdapter only
        /// after the control, handlers and comparer are set up.
        /// </summary>
        private ContentModelObserverList (ContentModelAdapter adapter, ListViewEx list, string[] fileFilter) :
            base(fileFilter)
            {
            if (null == adapter)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("adapter"));
            if (null == list)
                throw ThrowingPolicy.Apply (new ArgumentNullException("list"));
            
            m_listView = list;

            // Following members exist in the base ListView class, and to access them we should use m_listView object and not list object. 
            // Otherwise it causes a virtual memory leak.
            m_listView.Scrollable = true;
            m_listView.FullRowSelect = true;
            m_listView.ShowItemToolTips = true;

            m_listView.AllowColumnReorder = true;
            m_listView.HideSelection = false;
            m_listView.SmallImageList = ImageServiceImageList.SmallImageList;
            m_listView.LargeImageList = ImageServiceImageList.LargeImageList;
            
            m_listView.ColumnWidthChanged += ListViewColumnWidthChanged;
            m_listView.ColumnReordered += ListViewColumnReordered;
            // The handler is attached before VirtualMode is switched on, because a WinForms list
            // in virtual mode must have a RetrieveVirtualItem handler once it asks for rows.
            m_listView.RetrieveVirtualItem += ListView_RetrieveVirtualItem;
            m_listView.VirtualMode = true;
            list.Disposed += ListDisposed;
            
            // Dataset mode makes CreateListViewItem read cell values from each cache item's
            // DataRow rather than from flyweight instances.
            DataSetMode = true;
            
            m_comparer = new ListViewTypeComparer (this);
            
            ModelAdapter = adapter;
            }

        public static ContentModelObserverList Observe (ContentModelAdapter adapter, ListViewEx list)
            {
            return new ContentModelObserverList(adapter, list, null);
            }

        public static ContentModelObserverList Observe (ContentModelAdapter adapter, ListViewEx list, string[] fileFilter)
            {
            return new ContentModelObserverList(adapter, list, fileFilter);
            }

        /// <summary>
        /// In virtual mode Items.Count reports VirtualListSize, so this is the row count set by
        /// InitializeListView, not a count of materialized items.
        /// </summary>
        protected override int ItemCount
            {
            get
                {
                return List.Items.Count;
                }
            }

        public ListViewEx List
            {
            get
                {
                return m_listView;
                }
            }

        /// <summary>
        /// Headers are keyed by the field name given in InitializeListView, so oldColumnName must
        /// be that name. The label on the FieldDisplayInfo is updated as well, so the new text
        /// survives the next column rebuild.
        /// </summary>
        public override void RenameColumn (string oldColumnName, string newColumnName)
            {
            ColumnHeader    header = m_listView.Columns[oldColumnName];
            if (null == header)
                throw ThrowingPolicy.Apply (new ArgumentException ("Column not found.", "columnHeader"));

            FieldDisplayInfo    fieldDisplayInfo = header.Tag as FieldDisplayInfo;

            header.Text = fieldDisplayInfo.Label = newColumnName;
            }

        public override IComparer<CacheItem> GetComparer ()
            {
            return m_comparer;
            }

        /// <summary>
        /// As an iterator, this reads the control's selection only when enumerated, unboxing each
        /// index. It therefore reflects the selection at enumeration time, not at the time of the
        /// call.
        /// </summary>
        public override IEnumerable<int> SelectedIndices
            {
            get
                {
                IEnumerator     enumerator = List.SelectedIndices.GetEnumerator();
                while (enumerator.MoveNext())
                    yield return (int) enumerator.Current;
                }
            }

        public override int SelectedIndicesCount
            {
            get
                {
                return List.SelectedIndices.Count;
                }
            }

        /// <summary>
        /// Columns must exist before SetSortGlyphs, which finds headers by sort field name.
        /// </summary>
        protected override void OnModelLoaded()
            {
            InitializeListView();
            SetSortGlyphs();
            base.OnModelLoaded();
            }

        /// <summary>
        /// Indicators are cleared on every column, so a column dropped from the sort order does not
        /// keep a stale arrow after the sort.
        /// </summary>
        protected override void OnPreModelSorted()
            {
            base.OnPreModelSorted();

            foreach (ColumnHeader header in m_listView.Columns)
                m_listView.ShowSortIndicator (header.Index, System.Windows.Forms.SortOrder.None);
            }

        /// <summary>
        /// After the glyphs are reapplied, the control is refreshed so that visible rows repaint in
        /// the new order.
        /// </summary>
        protected override void OnPostModelSorted ()
            {
            base.OnPostModelSorted();

            SetSortGlyphs ();
            
            m_listView.Refresh();
            }

        /// <summary>
        /// Each cached ListViewItem has its subitem text fixed in column order at creation time, so
        /// every cached row is rebuilt when the column layout changes.
        /// </summary>
        protected override void OnColumnLayoutChanged()
            {
            base.OnColumnLayoutChanged();
            
            for (int i = 0; i < CacheCount; i++)
                {
                ListViewCacheItem   cachedItem = GetItemFromCache(i) as ListViewCacheItem;
                if (null != cachedItem)
                    cachedItem.ListViewItem = CreateListViewItem (cachedItem);
                }
            }

        /// <summary>
        /// In virtual mode, indexing Items fetches the row through RetrieveVirtualItem.
        /// </summary>
        protected override void SelectRow(int rowIndex)
            {
            m_listView.Items[rowIndex].Selected = true;
            }

        protected override void OnPreUpdateUI()
            {
            m_listView.SuspendLayout();
            }

        protected override void OnPostUpdateUI()
            {
            m_listView.ResumeLayout();
            }

        /// <summary>
        /// Only rows already in the cache are updated. The item's Checked flag is set before the
        /// base handler runs, and then just that one row is redrawn.
        /// </summary>
        protected override void OnCheckBoxChanged(int row, bool check)
            {
            ListViewCacheItem   cacheItem = GetItemFromCache (row) as ListViewCacheItem;

            if (null != cacheItem)
                {
                cacheItem.ListViewItem.Checked = check;
                base.OnCheckBoxChanged (row, check);
                m_listView.RedrawItems (row, row, true);
                }
            }

        /// <summary>
        /// Carries an optional converter for formatting cell text. CreateListViewItem casts every
        /// column to this type, so every column must be created as a ColumnHeaderEx.
        /// </summary>
        private class ColumnHeaderEx : ColumnHeader
            {
            private TypeConverter   m_typeConverter;
            public TypeConverter TypeConverter
                {
                get {return m_typeConverter; } set { m_typeConverter = value; }
                }
            }

        /// <summary>
        /// Copies the index, data row and navigation node of a base cache item and adds the
        /// ListViewItem that RetrieveVirtualItem returns for that row.
        /// </summary>
        private class ListViewCacheItem : CacheItem
            {
            public ListViewItem     ListViewItem;

            internal ListViewCacheItem (CacheItem cacheItem, ListViewItem listViewItem) :
                base(cacheItem.Index, cacheItem.DataRow)
                {
                ListViewItem = listViewItem;
                NavNode = cacheItem.NavNode;
                }
            }

        public class ListViewTypeComparer : System.Collections.Generic.IComparer<CacheItem>
            {
            private ContentModelObserverList        m_observer;

            public ListViewTypeComparer (ContentModelObserverList observer)
                {
                m_observer = observer;
                }

            /// <summary>
            /// Sort fields are tried in priority order, and the first non-zero result decides the
            /// outcome, negated for descending fields. For example, with A ascending and B
            /// descending, rows (A=1, B=5) and (A=1, B=7) tie on A; B compares to -1, which becomes
            /// 1, so the first row sorts after the second.
            /// </summary>
            public int Compare (CacheItem cacheItem1, CacheItem cacheItem2)
                {
                object  nativeValue1, nativeValue2;
                int     compareResult;

                foreach (SortField sortField in m_observer.SortOrder)
                    {
                    nativeValue1 = null;
                    nativeValue2 = null;

                    if (cacheItem1 != null)
                        nativeValue1 = cacheItem1.DataRow[sortField.Name];

                    if (cacheItem2 != null)
                        nativeValue2 = cacheItem2.DataRow[sortField.Name];

                    compareResult = 0;
                    // This is reference equality on objects. Both null, or both the DBNull
                    // singleton, count as equal, while equal boxed values fall through to the
                    // value comparison.
                    if (nativeValue1 == nativeValue2)
                        compareResult = 0;
                    else
                        {
                        // Null and DBNull sort before any real value in ascending order, and after
                        // it once a descending field negates the result.
                        if (nativeValue1 == null || nativeValue1 is DBNull)
                            compareResult = -1;
                        else if (nativeValue2 == null || nativeValue2 is DBNull)
                            compareResult = 1;
                        else
                            compareResult = Bentley.ECObjects.Internal.Comparer.Compare (nativeValue1, nativeValue2);
                        }
                    
                    if (0 != compareResult)
                        return sortField.SortAscending ? compareResult : (-compareResult);
                    }

                //When the above comparison(s) result in equality, then sort on the CacheItem Index (i.e. default ascending by order the <item> element)
                return ContentModelObserver.Compare (cacheItem1, cacheItem2);
                }
            }

        #region Event handlers
        /// <summary>
        /// The handlers and image lists are released from the control first, and then the observer
        /// disposes itself, because the list's disposal ends the observer's use.
        /// </summary>
        private void ListDisposed (object sender, EventArgs e)
            {
            m_listView.ColumnWidthChanged -= ListViewColumnWidthChanged;
            m_listView.ColumnReordered -= ListViewColumnReordered;
            m_listView.RetrieveVirtualItem -= ListView_RetrieveVirtualItem;
            m_listView.Disposed -= ListDisposed;
            m_listView.SmallImageList = null;
            m_listView.LargeImageList = null;

            Dispose();
            }

        /// <summary>
        /// Stores the width the user dragged to, so that a later column rebuild recreates the
        /// column at that width.
        /// </summary>
        private void ListViewColumnWidthChanged (object sender, ColumnWidthChangedEventArgs e)
            {
            ColumnHeader        header = List.Columns[e.ColumnIndex];
            FieldDisplayInfo    fieldDisplayInfo = header.Tag as FieldDisplayInfo;

            fieldDisplayInfo.Width = header.Width;
            }

        /// <summary>
        /// Passes the header's new display position to MoveFieldDisplayInfo, which keeps the field
        /// order in step with the on-screen order.
        /// </summary>
        private void ListViewColumnReordered (object sender, ColumnReorderedEventArgs e)
            {
            ColumnHeader        header = List.Columns[e.Header.Name];
            FieldDisplayInfo    fieldDisplayInfo = header.Tag as FieldDisplayInfo;

            MoveFieldDisplayInfo (fieldDisplayInfo, e.NewDisplayIndex);
            }

        /// <summary>
        /// WinForms requires e.Item to be set for each requested row. With no columns, an empty
        /// item is returned. A cache miss or an exception produces a placeholder instead. For
        /// example, with three columns and a cache miss, the placeholder has empty text and two
        /// subitems that each hold a single space.
        /// </summary>
        private void ListView_RetrieveVirtualItem (object sender, RetrieveVirtualItemEventArgs e)
            {
            string  itemText = string.Empty;
            bool    setError = false;
            try
                {
                if (List.Columns.Count == 0)
                    {
                    e.Item = new ListViewItem();
                    }
                else
                    {
                    ListViewCacheItem   cachedItem = GetItemFromCache (e.ItemIndex) as ListViewCacheItem;

                    if (null != cachedItem)
                        {
                        e.Item = cachedItem.ListViewItem;
                        }
                    else
                    {
                        setError = true;
                    }
                    }
                }
            catch (Exception ex)
                {
                // The exception is handed to the handling policy and not rethrown, and its message
                // is shown in the placeholder's first column.
                HandlingPolicy.Apply (ex);
                setError = true;
                itemText = ex.Message;
                }

            if (setError)
                {
                ListViewItem    item = new ListViewItem();

                // The placeholder gets one cell for each column, so the row lines up with the
                // headers.
                for (int i = 0; i < List.Columns.Count; i++)
                    {
                    if (i == 0)
                        item.Text = itemText;
                    else
                        item.SubItems.Add (" ");
                    }

                e.Item = item;
                }
            }
        #endregion

        /// <summary>
        /// Sort fields with no matching visible column get no indicator.
        /// </summary>
        private void SetSortGlyphs()
            {
            foreach (SortField sortField in SortOrder)
                {
                ColumnHeader    header = m_listView.Columns[sortField.Name];
                if (null != header)
                    {
                    System.Windows.Forms.SortOrder   sortOrder = sortField.SortAscending ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;

                    m_listView.ShowSortIndicator (header.Index, sortOrder);
                    }
                }
            }

        private void InitializeListView()
            {
            m_listView.SuspendLayout();
            // A virtual list holds no items of its own, so only its columns are cleared (Mono
            // refuses Items.Clear on a virtual list).
            m_listView.Columns.Clear();
            // A size of zero stops the control from requesting rows while the columns are being
            // rebuilt.
            m_listView.VirtualListSize = 0;
            m_imageField = null;

            List<FieldDisplayInfo>  fieldDisplayInfos = ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (null != fieldDisplayInfos)
                {
                ColumnHeaderEx      columnHeader;
                IECInstance         customAttributeInstance;
                Type                customTypeConverterType;

                foreach (FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos)
                    {
                    // This check comes before the visibility test, so a hidden image field can
                    // still supply the row icons.
                    if (fieldDisplayInfo.IsImageField)
                        m_imageField = fieldDisplayInfo;

                    if (!fieldDisplayInfo.Visible)
                        continue;

                    columnHeader = new ColumnHeaderEx();
                    columnHeader.Text = fieldDisplayInfo.Label;
                    columnHeader.Name = fieldDisplayInfo.Name;
                    columnHeader.Width = fieldDisplayInfo.Width;
                    columnHeader.Tag = fieldDisplayInfo;
                    // Any alignment other than these three leaves the header at its default
                    // alignment.
                    switch (fieldDisplayInfo.Align)
                        {
                        case ECAlign.Left:
                            columnHeader.TextAlign = HorizontalAlignment.Left;
                            break;

                        case ECAlign.Center:
                            columnHeader.TextAlign = HorizontalAlignment.Center;
                            break;

                        case ECAlign.Right:
                            columnHeader.TextAlign = HorizontalAlignment.Right;
                            break;
                        }

                    //Support custom formatting
                    if (fieldDisplayInfo.HasCustomAttributes)
                        {
                        // The converter comes from the first custom attribute that is an EC
                        // instance and maps to a converter type; it is built through that type's
                        // public parameterless constructor.
                        foreach (object customAttribute in fieldDisplayInfo.CustomAttributes.Values)
                            {
                            customAttributeInstance = null;
                            if (null != (customAttributeInstance = customAttribute as IECInstance))
                                {
                                customTypeConverterType = ECPropertyPane.GetTypeConverter(customAttributeInstance);
                                if (null != customTypeConverterType)
                                    {
                                    // If the created object is not a TypeConverter, the cast
                                    // yields null, and the column falls back to plain ToString
                                    // text.
                                    columnHeader.TypeConverter = customTypeConverterType.InvokeMember (null,
                                                                    BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public,
                                                                    null, null, null, System.Globalization.CultureInfo.CurrentCulture) as TypeConverter;
                                    break; //assumes there can only be a single ECCustomAttribute per ECProperty
                                    }
                                }
                            }
                        }

                    m_listView.Columns.Add (columnHeader);
                    }
                }

            //Support checkboxes
            List.CheckBoxes = ShowCheckBoxes;
            if (List.CheckBoxes)
                List.OwnerDraw = true; //In order to custom draw the checkbox - In CustomDrawSubItem (and CustomDrawColumnHeader)

            // A filtered list cannot use the container count, since rejected items are left out of
            // the cache. The whole result set is therefore loaded first, and the list size becomes
            // the number of surviving cache items.
            if (null != FileFilter)
                {
                PopulateCacheWithAllResults(false);
                m_listView.VirtualListSize = 0; //hack: this causes the windows listview control to reset it's internal cached values so it will call RetrieveVirtualItem
                m_listView.VirtualListSize = CacheCount;
                }
            else
                {
                m_listView.VirtualListSize = 0; //hack: this causes the windows listview control to reset it's internal cached values so it will call RetrieveVirtualItem
                m_listView.VirtualListSize = PageableContainer.Count;
                }

            if (m_listView.VirtualListSize == 0) //pointless to size columns to contents if list is empty
                {
                foreach (ColumnHeader column in m_listView.Columns)
                    {
                    if (column.Width == -1) //-1 is the sentinal value for column autosize option.
                        column.Width = -2; //-2 sizes to the largest column heade value.
                    }
                }

            m_listView.ResumeLayout();
            }

        /// <summary>
        /// Only file-backed navigation nodes are tested; a null item, a missing node, a node that
        /// is not file-backed or a missing filter always passes. Matching ignores case, and any
        /// single pattern that matches is enough.
        /// </summary>
        private bool CheckItemAgainstFileFilter (CacheItem cacheItem)
            {
            bool    shownItem = false;
            if (null != cacheItem && null != cacheItem.NavNode && cacheItem.NavNode.IsFileBacked && null != FileFilter)
                {
                //check the filter to see if we should display this node
                string[]    parts;
                int         currentIndex;
                string      label = cacheItem.NavNode.Label.ToLower();
                for (int i = 0; i < FileFilter.Length; i++)
                    {
                    // Splitting at '*' gives the literal parts in order. The first part must be a
                    // prefix of the label, the last part a suffix, and each middle part must be
                    // found left to right after the previous match. An empty first or last part
                    // comes from a leading or trailing '*' and matches anything.
                    parts = FileFilter[i].ToLower().Split (new char[]{'*'});
                    currentIndex = 0;

                    int     j;
                    for (j = 0; j < parts.Length; j++)
                        {
                        if (j == 0)
                            {
                            if (parts[j].Length == 0 || label.StartsWith (parts[j]))
                                continue;
                            else
                                break;
                            }
                        else if (j == parts.Length - 1)
                            {
                            if (parts[j].Length == 0 || label.EndsWith (parts[j]))
                                continue;
                            else
                                break;
                            }
                        else
                            {
                            // For example, the pattern a*b*c against the label axbyc finds b at
                            // index 2, and the search for the next middle part resumes at index 3.
                            currentIndex = label.IndexOf (parts[j], currentIndex);
                            if (currentIndex == -1)
                                break; //no match
                            currentIndex += parts[j].Length;
                            }
                        }

                    // The loop reaches the part count only when no part caused a break, that is,
                    // when every part matched.
                    if (j == parts.Length)
                        {
                        shownItem = true;
                        break;
                        }
                    }
                }
            else
                {
                shownItem = true;
                }

            return shownItem;
            }

        /// <summary>
        /// A false return reports that the item was rejected. On acceptance, the reference is
        /// replaced by a wrapper that carries the prebuilt ListViewItem.
        /// </summary>
        protected override bool OnAddItemToCache (ref CacheItem cacheItem)
            {
            if (null != cacheItem && CheckItemAgainstFileFilter (cacheItem))
                {
                cacheItem = new ListViewCacheItem (cacheItem, CreateListViewItem(cacheItem));
                return true;
                }

            return false;
            }

        /// <summary>
        /// In dataset mode, cells come from the DataRow, keyed by each header's field name.
        /// Otherwise they come from a flyweight instance fetched at the cache index. A null cache
        /// item yields an empty ListViewItem.
        /// </summary>
        private ListViewItem CreateListViewItem (CacheItem cacheItem)
            {
            ListViewItem    item = new ListViewItem();
            if (null == cacheItem)
                return item;

            if (DataSetMode)
                {
                // Column 0 in collection order supplies the item text, whatever its current
                // display position.
                if (List.Columns.Count > 0)
                    item.Text = cacheItem.DataRow[List.Columns[0].Name].ToString();

                //set image
                if (null != m_imageField)
                    item.ImageIndex = ImageServiceImageList.GetImageIndex (PageableContainer.Connection, cacheItem.DataRow[m_imageField.Name].ToString());

                for (int j = 1; j < m_listView.Columns.Count; j++) //start at 1 since the first column is treated as the item text
                    {
                    // When a column has a converter, its cell is converted to text with the
                    // current culture; otherwise the raw value's ToString is used.
                    ColumnHeaderEx     headerEx = (ColumnHeaderEx) List.Columns[j];
                    if (null != headerEx.TypeConverter)
                        {
                        // Even this TypeConverter doesn't can convert from String, when we call ConvertTo(String),
                        // TypeConverter will try to call TypeConverter's ToString.
                        item.SubItems.Add (Convert.ToString (headerEx.TypeConverter.ConvertTo (null, null,
                            cacheItem.DataRow[List.Columns[j].Name],
                            typeof (String)),
                            System.Globalization.CultureInfo.CurrentCulture));
                        }
                    else
                        {
                        item.SubItems.Add (cacheItem.DataRow[List.Columns[j].Name].ToString());
                        }
                    }

                // The tag holds the node field's value when one is configured, and otherwise the
                // key field's value, so callers can tie a row back to its source.
                if (null != m_nodeField)
                    item.Tag = cacheItem.DataRow[m_nodeField];
                else if (null != m_keyField)
                    item.Tag = cacheItem.DataRow[m_keyField];
                }
            else
                {
                // Here every column, including the first, goes through the same lookup, with text
                // from column 0 used as the item text.
                IECInstance   instance = PageableContainer.GetElementAsFlyweightAdapterInstance (cacheItem.Index);
                
                //set image
                if (null != m_imageField)
                    item.ImageIndex = ImageServiceImageList.GetImageIndex (PageableContainer.Connection, instance[m_imageField.Name].ToString());

                for (int j = 0; j < List.Columns.Count; j++)
                    {
                    // A property that cannot be read as a string yields an empty cell instead of
                    // failing the row.
                    string  textString = Bentley.ECObjects.Instance.ECInstanceHelper.GetInstanceStringValue (instance, List.Columns[j].Name, string.Empty);
                    if (0 == j)
                        item.Text = textString;
                    else
                        item.SubItems.Add (textString);
                    }
                }

            return item;
            }
        }
    }
